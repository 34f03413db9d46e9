using UnityEngine;

/// <summary>
/// The ps field's type resolves to UnityEngine.ParticleSystem, not this class.
/// </summary>
public class TCParticleSystem : MonoBehaviour {

	ParticleSystem ps;
	void Start(){
	}

}
