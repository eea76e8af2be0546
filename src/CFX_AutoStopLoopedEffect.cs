using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f; //the time that effect is playing (-1 to always play)
    /// <summary>
    /// Seconds left before the effect stops. It reaches zero or below only once per enable.
    /// </summary>
    float timeLeft;
	
	// OnEnable is called when enabling gameobject
    void OnEnable()
    {
        // Reset on every enable, so an object that is reactivated stops again after its duration.
        timeLeft = effectDuration;
    }
    // Update is called once per frame
    void Update()
    {
        // With a duration of zero or less the countdown never runs and the effect keeps playing.
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                // Stop(true) also stops child particle systems. Any CFX_Demo_Translate is disabled
                // as well.
                GetComponent<ParticleSystem>().Stop(true); //stop the particle system
                CFX_Demo_Translate translateModule = gameObject.GetComponent<CFX_Demo_Translate>();
                if (translateModule != null)
                    translateModule.enabled = false;
            }
        }
    }
}
