/*
 * Destroys any Booster, Jumper or Bumper that enters its trigger, and removes itself when it
 * touches an object tagged destroyWaveAva.
 */
using UnityEngine;

public class WaveAvalanche : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Jumper") || other.gameObject.CompareTag("Booster") || other.gameObject.CompareTag("Bumper"))
        {
            Destroy(other.gameObject);
        }
        else if (other.gameObject.CompareTag("destroyWaveAva"))
        {
            Destroy(gameObject);
        }
    }
}
