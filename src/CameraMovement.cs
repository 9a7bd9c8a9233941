using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public GameObject player;       //Public variable to store a reference to the player game object
    public Vector3 offset;          // Offset for camera position to player placement
    public float LerpReactionSpeed;

    void Start()
    {
        if (LerpReactionSpeed <= 0)
        {
            LerpReactionSpeed = 0f;
        }

        // Stretches the child background sprite to cover the orthographic view. Size 5 at
        // 1920x1080 covers 10 by about 17.8 units.
        SpriteRenderer background = GetComponentInChildren<SpriteRenderer>();

        float width = background.sprite.bounds.size.x;
        float height = background.sprite.bounds.size.y;

        float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        background.transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height, 1);
    }

    void Update()
    {    

        Vector3 newPos = player.GetComponent<Transform>().position + offset;
        newPos.z = transform.position.z; // static depth (instead: += for dynamic depth)
        // Closes LerpReactionSpeed of the remaining gap each frame, so the follow speed depends on
        // frame rate.
        transform.position = Vector3.Lerp(transform.position, newPos, LerpReactionSpeed);
        
    }
}
