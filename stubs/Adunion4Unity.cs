// Stand-in for the Adunion4Unity ad service: it shows no ad and prints which one it would show.
using System;

public class Adunion4Unity {
	public static readonly Adunion4Unity Instance = new Adunion4Unity();

	public void showBannerAd(int position) => Console.WriteLine("ad: banner at position " + position);

	public void showInterstitialAd(string placement) => Console.WriteLine("ad: interstitial " + placement);
}
