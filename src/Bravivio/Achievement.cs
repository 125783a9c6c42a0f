/*
 * Holds one achievement's data: its text and icon, an unlock flag, progress as currentStep out of
 * totalStep, and its reward.
 */
using UnityEngine;

namespace Bravivio
{
	public class  Achievement
	{
		public string id; 
		public string description;
		public string icon;
		public bool isUnlocked;

		public string type;
		public int totalStep;
        public int currentStep;

        public Reward_ reward;
	}
}
