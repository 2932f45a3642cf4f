/*
 * Destroys its game object once it has lived longer than SoundTime seconds, unless Looped is set.
 */
using UnityEngine;

public class PLAudioSource : MonoBehaviour
{
private void Start()
{
	
}

    private void Update()
    {
        this.m_LifeTime += Time.deltaTime;
        if (!this.Looped && this.m_LifeTime > this.SoundTime)
        {
            Object.Destroy(base.gameObject);
        }
    }

    private float m_LifeTime;
    public bool Looped;
    public float SoundTime;
}
