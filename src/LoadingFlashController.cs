/*
 * Runs a wall transition. Type 1 slides alternate walls 2000 units left and right and then
 * destroys this object. Any other type slides the walls to x = 0 and, after 0.5 seconds, loads
 * MapExtension (type 2, after resetting indexPickStage to -1) or SelectMap (every other value).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingFlashController : MonoBehaviour
{
    public int type;
    public GameObject[] Wall;
    // Start is called before the first frame update
    void Start()
    {
        if(type==1){
            Move();
        }else if(type==2){
            Move();
            Invoke("LoadSceneMapExtension",0.5f);
        }else{
            Move();
            Invoke("LoadSceneSelectMap",0.5f);
        }
    }
    void LoadSceneSelectMap()
    {
        SceneManager.LoadScene("SelectMap");
    }
    void LoadSceneMapExtension()
    {
        GameManager.indexPickStage=-1;
        SceneManager.LoadScene("MapExtension");
    }
    public void Move(){
        if(type==0 || type==2){
            for(int i=0;i<Wall.Length;i++){
                Wall[i].transform.DOLocalMoveX (0f, 0.4f).SetEase(Ease.InOutSine);
            }
        }else{
            for(int i=0;i<Wall.Length;i++){
                if(i%2==0){
                    Wall[i].transform.DOLocalMoveX (2000f, 0.5f).SetEase(Ease.InOutSine);
                }else{ 
                    // Only odd-index walls carry the callback, and the first one to finish
                    // destroys the whole object; the index argument is ignored.
                    Wall[i].transform.DOLocalMoveX (-2000, 0.5f).SetEase(Ease.InOutSine).OnComplete( () => {
                        OnWallMoveComplete(i);
                    });;
                }
            }
        }
        
    }
    void OnWallMoveComplete(int index){
        Destroy(this.gameObject);
    }
}
