using System;
using UnityEngine;

public class ParticleManager : HandyUtilities.ParticleManagerBase<ParticleManager>
{
	public Effect blueSpark = new Effect();
	public Effect gore = new Effect();
	public Effect bombExplosion = new Effect();

	/// <summary>
	/// One particle system that plays wherever it is asked to.
	/// </summary>
	[Serializable]
	public class Effect
	{
		public ParticleSystem particles;

		public void Play(Vector3 position)
		{
			particles.transform.position = position;
			particles.Play();
		}
	}
}
