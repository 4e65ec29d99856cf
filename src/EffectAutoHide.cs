using UnityEngine;

public class EffectAutoHide : MonoBehaviour
{
    ParticleSystem mEffect;
    // Start is called before the first frame update
    void Start()
    {
        mEffect = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Deactivating also stops Update, so the check ends until the object is re-enabled.
        if(mEffect.isStopped)
        {
            mEffect.SetActive(false);
        }
    }
}
