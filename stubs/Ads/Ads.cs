// Stand-in for the ad services and the developer's remote "Act" package (no network here).
// They answer as for a player who has not paid (ads on) and print one line where a person would see an ad.
using System;
using UnityEngine;

public static class AdUtility {
	public static bool IsAd => true;
}

public class AdManager {
	public static AdManager Instance { get; } = new AdManager();

	public void BannerHide() { Engine.Print("ad: banner hide"); }
}

public class AdInterstitial {
	public static AdInterstitial Instance { get; } = new AdInterstitial();
	public static bool IsExclusion;

	public void Init() { }
}

// the house-ad package that would be fetched from the server: none can be had
public class ActPackage : MonoBehaviour {
	public event Action OnHide;
	public event Action<bool, string> OnLoaded;

	public bool EnableDisplay() => false;
	public void Load() { OnLoaded?.Invoke(false, "no remote package"); }
	// nothing loaded: closes at once
	public void Show() { OnHide?.Invoke(); }
}

public class AdEscapeBanner : MonoBehaviour {
	bool isshow;

	public void Init() { }
	public void Show() {
		isshow = true;
		Engine.Print("ad: escape banner");
	}
	public void Hide() {
		if(!isshow) return;
		isshow = false;
		Engine.Print("ad: escape banner hide");
	}
}

namespace Act {
	// the remote data table
	public static class ActData {
		static readonly Dictionary<string, string> data = new Dictionary<string, string> {
			{ "reviewurl", "https://apps.example/review" },
		};

		public static string GetString(string key) => data.TryGetValue(key, out string v) ? v : string.Empty;
	}
}
