/*
 * Turns the assigned picture around its z axis by speed degrees each frame, and does nothing when
 * no picture is assigned.
 */
using UnityEngine;

public class UIPopup_Maintenance : UIPopup { 
    [SerializeField]
    private Transform _picture;
    public float speed = 1f;
    
    public void Update(){
        if(null == _picture){
            return;
        }
        _picture.Rotate(new Vector3(0, 0, -speed));
    }
}
