/*
 * Scrolls three platform parts left every frame and moves the leftmost one to the right end,
 * giving an endless strip.
 */
using UnityEngine;

public class BackgroundPlatforms : MonoBehaviour
{
    public Transform[] parts; 
    public float scrollSpeed = 1f;
    public float width = 12.85f; 

    void Update()
    {
        foreach (var part in parts)
        {
            part.position += Vector3.left * scrollSpeed * Time.deltaTime;
        }

        // Indexes 0 to 2 are kept ordered left to right. Once parts[0] passes -width, it is placed
        // one width right of parts[2], and the array rotates so index 0 is again the leftmost
        // part.
        if (parts[0].position.x <= -width)
        {            
            float newX = parts[2].position.x + width;
            parts[0].position = new Vector3(newX, parts[0].position.y, parts[0].position.z);

            Transform temp = parts[0];
            parts[0] = parts[1];
            parts[1] = parts[2];
            parts[2] = temp;
        }
    }
}
