using UnityEngine;

/// <summary>
/// timer is never assigned here, so it starts at 0 and the bomb is destroyed on its first frame
/// unless something else sets it.
/// </summary>
public class Bomb : MonoBehaviour {

    float timer;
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
