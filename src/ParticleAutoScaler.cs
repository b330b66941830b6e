/*
 * Keeps child particle systems, inactive ones included, in proportion to this object's world
 * scale: whenever that scale changes, their start speed, start size and gravity are multiplied by
 * the new-to-old x-scale ratio.
 */
using UnityEngine;

public class ParticleAutoScaler : MonoBehaviour
{
	private Transform thisTF;
    private Vector3 lastLossyScale;

	void Awake() 
	{
		thisTF = transform;
		lastLossyScale = thisTF.lossyScale;
	}

	void Update()
	{
		if (lastLossyScale != thisTF.lossyScale)
		{
			SetScaleParticleSystems(thisTF.lossyScale.x / lastLossyScale.x);
			lastLossyScale = thisTF.lossyScale; 
		}
	}

	void SetScaleParticleSystems(float scaleFactor)
	{
		ParticleSystem[] pss = this.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < pss.Length; i++)
		{
			pss[i].startSpeed *= scaleFactor;
			pss[i].startSize *= scaleFactor;
			pss[i].gravityModifier *= scaleFactor;
		}
	}
}
