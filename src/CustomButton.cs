/*
 * Forwards UI presses and releases to PlayerController as CustomButtonDown and CustomButtonUp.
 * Each call passes this button's Key, so one controller can serve several buttons.
 */
using UnityEngine; 
using UnityEngine.EventSystems; 

public class CustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler { 
    private PlayerController playerControl; 
    public int Key = 1; 
    void Start () { 
        GameObject player = GameObject.FindWithTag("Player"); 
        playerControl = player.GetComponent<PlayerController>(); 
        if (playerControl == null) { 
            Debug.LogError("Unable To Find Player"); 
        } 
    } 
    public void OnPointerDown(PointerEventData eventData) { 
        // If no controller was found in Start, presses and releases are ignored.
        if (playerControl == null) { 
            return; 
        } 
        playerControl.CustomButtonDown(Key); 
    } 

    public void OnPointerUp(PointerEventData eventData) { 
        if (playerControl == null) { 
            return; 
        } 
        playerControl.CustomButtonUp(Key); 
    } 
}
