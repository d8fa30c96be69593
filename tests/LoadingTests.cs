using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>The loading scene: the bar, and the asset bundle download into the menu.</summary>
public class LoadingTests
{
	/// <summary>Opens Loading with BUNDLE_URL set to the URL given (reset afterwards).</summary>
	static Play Loading(string url)
	{
		Environment.SetEnvironmentVariable("BUNDLE_URL", url);
		try { return new Play("Loading"); }
		finally { Environment.SetEnvironmentVariable("BUNDLE_URL", null); }
	}

	/// <summary>A file URL no other test reads, since downloads are kept per URL for the whole run.</summary>
	static string NewUrl() { return "file://" + Path.Combine(Path.GetTempPath(), "bundle-" + Guid.NewGuid().ToString("N")); }

	[Fact]
	public void BarFillsThenMenuDownloadsIntoTheMenu()
	{
		Play play = new Play("Loading");
		Assert.Contains("\n  fullTexGUI: inset 319\n", play.Do("wait 2", "show"));
		Assert.Matches(@"Download started\.\.\.\n(.*\n)*.*\d+\.\d\d % downloaded\n(.*\n)*Loaded scene Menu", play.Do("tap Menu", "wait 3"));
	}

	[Fact]
	public void BadUrlThrowsTheScriptsErrorAndStaysInLoading()
	{
		string show = Loading(NewUrl()).Do("tap Menu", "wait 3", "show");
		Assert.Contains("Exception: WWW download had an error:", show);
		Assert.DoesNotContain("Loaded scene", show);
		Assert.Contains("scene Loading\n", show);
	}

	[Fact]
	public void NextVisitKeepsOneControlAndUnloadsTheBundle()
	{
		string url = NewUrl();
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Menu.bundle"), new Uri(url).LocalPath);
		try
		{
			Assert.Contains("Loaded scene Menu", Loading(url).Do("tap Menu", "wait 3"));
			AssetBundle bundle = Object.FindObjectOfType<AssetBundleControl>().assetBundles[0];
			Assert.NotNull(bundle.mainAsset);
			Scenes.Open("Loading"); // the menu has no button back to Loading: the host opens it
			Assert.Single(Object.FindObjectsOfType<AssetBundleControl>());
			Assert.Null(bundle.mainAsset);
		}
		finally { File.Delete(new Uri(url).LocalPath); }
	}
}
