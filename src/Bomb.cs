using UnityEngine;

/// <summary>
/// Counts down three seconds, one watch frame a second, then the bomb is destroyed.
/// </summary>
public class Bomb : MonoBehaviour {

    float timer = 3;
    public PackedSprite spriteWatch;

    void Start()
    {
        // The watch frame is the whole seconds left, clamped to 0..2; for example, 1.7 seconds
        // shows frame 1.
        spriteWatch.SetFrame(0, Mathf.Clamp((int)(timer), 0, 2));
    }

    void Update ()
    {
        Debug.Log(timer);
        timer -= Time.deltaTime;
        spriteWatch.SetFrame(0, Mathf.Clamp((int)(timer), 0, 2));
        if(timer < 0)
        {
            Destroy(gameObject);
        }

	}
}
