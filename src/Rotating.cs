/*
 * Spins this object about its local Z axis every frame while IsRotating is true.
 */
using UnityEngine;
public class Rotating : MonoBehaviour{
    private Transform _transform;
    public float NormalSpeed = -200;
    public float SpeedModifier = 1;
    public bool IsRotating = true;
    void Start(){
        _transform = transform;
    }
    void Update(){
        // Speeds are in degrees per second, so the defaults turn the object -200 degrees each
        // second.
        if(IsRotating) _transform.Rotate(Vector3.forward, NormalSpeed * SpeedModifier * Time.deltaTime);
    }
}
