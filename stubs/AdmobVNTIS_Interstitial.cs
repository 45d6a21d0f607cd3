// Plain stand-in for the interstitial ads plug-in: no ad is loaded or shown, each call prints one line.
using System;

public class AdmobVNTIS_Interstitial : UnityEngine.MonoBehaviour {
	public void showInterstitial() {
		Console.WriteLine("interstitial shown");
	}

	public void prepareInterstitial() {
		Console.WriteLine("interstitial prepared");
	}
}
