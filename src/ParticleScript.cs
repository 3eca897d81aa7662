/*
 * Spawns a short-lived puff: each particle jitters its start position, then on every physics step
 * fades, grows and counts down until it destroys itself.
 */
using UnityEngine;

public class ParticleScript : MonoBehaviour
{
    SpriteRenderer sr;
    int life = 55;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        transform.position = new Vector3(transform.position.x + Random.Range(-0.8f, 0.8f), transform.position.y + Random.Range(-0.8f, 0.8f), transform.position.z);
    }

    private void FixedUpdate()
    {

        life--;
        // Alpha drops 0.01 per step, so a sprite starting fully opaque is still about 0.45 opaque
        // when life reaches zero after 55 steps.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a - 0.01f);
        transform.localScale = new Vector3(transform.localScale.x + Random.Range(0.05f,0.25f), transform.localScale.y + Random.Range(0.05f,0.25f), transform.localScale.z);
        if(life <= 0) {
            Destroy(this.gameObject);
        }
    }
}
