/*
 * Shows one enemy preview: the level label gets a localized prefix plus the number, and the
 * skeleton switches to the asset loaded from "EnemySkeleton/" plus the id.
 */
using UnityEngine;
using UnityEngine.UI;

using Spine.Unity;
using Spine;
public class InfoEnemiesStage : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    public Text textLevel;
    public int idHr;
    public void SetInfoEnemies(int idSke, int level)
    {
        textLevel.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + level;
        SkeletonDataAsset _skeletonDataAsset = (SkeletonDataAsset)Resources.Load("EnemySkeleton/" + idSke);
        skeletonGraphic.skeletonDataAsset = _skeletonDataAsset;
        skeletonGraphic.Initialize(true);
        skeletonGraphic.Skeleton.UpdateWorldTransform();
        skeletonGraphic.UpdateMesh();
    }
}
