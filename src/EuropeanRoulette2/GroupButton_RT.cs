using System;
using UnityEngine;

namespace EuropeanRoulette2{
	/// <summary>
	/// A group bet (split, street, corner, line) of the RT2 table, named by its group. Declared with
	/// the members its callers use; the game's own issue gives the bodies.
	/// </summary>
	public class GroupButton_RT : MonoBehaviour {
		public void Undo() { throw new NotImplementedException("Game RT2 (\"EUROPEAN ROULETTE\", room RT6) plays its rounds from the start"); }
	}
}
