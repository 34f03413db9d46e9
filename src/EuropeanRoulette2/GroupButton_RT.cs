using UnityEngine;

namespace EuropeanRoulette2{
	/// <summary>
	/// A group bet of the RT2 table (split, street, corner, line, dozen, column or even chance),
	/// named by its group. It bets, undoes and shows its stake as a number cell does, over the
	/// numbers in ConnectButtons.
	/// </summary>
	public class GroupButton_RT : Button_RT {
		public string[] ConnectButtons;

		public override string[] Numbers{get{return ConnectButtons;}}
		protected override bool Seat{get{return false;}}
	}
}
