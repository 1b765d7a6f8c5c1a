/*
 * Shows the sprite "ImageMaterial/Material" plus type. RunScale turns off the drop's collider and
 * physics response and destroys it.
 */
using UnityEngine;
using DG.Tweening;
public class MaterialDrop : MonoBehaviour
{

    public int type;
    public SpriteRenderer Sprite;
    void Start()
    {
        Sprite boostSprite =  Resources.Load<Sprite>("ImageMaterial/Material"+type);
        Sprite.sprite = boostSprite as Sprite;
    }
    public void RunScale(){
        this.GetComponent<BoxCollider2D>().enabled=false; 
        this.GetComponent<Rigidbody2D>().isKinematic=true; 
        Destroy(this.gameObject);
    }
}
