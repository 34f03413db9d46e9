using System;
using UnityEngine;

namespace EuropeanRoulette2{
	/// <summary>
	/// One number cell of the RT2 table, named by its seat. Declared with the members its callers
	/// use; the game's own issue gives the bodies.
	/// </summary>
	public class Button_RT : MonoBehaviour {
		public void Undo() { throw new NotImplementedException("Game RT2 (\"EUROPEAN ROULETTE\", room RT6) plays its rounds from the start"); }
	}
}
