/*
 * Value type describing one call order: who calls whom, which distortions it starts with, which
 * modifiers it wants, its state and its panel.
 */
using System.Collections.Generic;
using UnityEngine;

public struct Order {
	public CallerEnum caller;
	public RecipientEnum recipient;
	public Dictionary<DistortionEnum, bool> distortions;
	public bool wantsDialMod;
	public bool wantsSwitchMod;

	public OrderState curState;

	public OrderPanel myPanel;

	public Order(CallerEnum c, RecipientEnum r, bool red, bool green, bool blue, bool black, bool dMod, bool swMod) {
		curState = OrderState.UNPLACED;

		recipient = r;
		caller = c;
		// The dictionary is a reference type, so every copy of this struct shares one distortion
		// map; all four keys are always present.
		distortions = new Dictionary<DistortionEnum, bool>() {
				{DistortionEnum.BLACK, black},
				{DistortionEnum.BLUE, blue},
				{DistortionEnum.GREEN, green},
				{DistortionEnum.RED, red},
		};
		wantsDialMod = dMod;
		wantsSwitchMod = swMod;

		myPanel = null;

		Debug.Log("order constructor");
	}
}
