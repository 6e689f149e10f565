// Stand-ins for the platform services: billing and the store page, sharing, sign-in and the
// leaderboard, ads, analytics and sound. Each prints what it is asked to do; none reaches a
// service. Written from their callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio
{
	public class Store
	{
		/// <summary>
		/// Billing. Nothing is paid here: a purchase answers unpaid and a restore finds nothing,
		/// unless a test's own call adds the product to purchases.
		/// </summary>
		public static class UncleBill
		{
			public static readonly List<string> purchases = new List<string>();

			public static void AskForBuy( string priceId, bool consumable, Action<bool> onFinished )
			{
				Console.WriteLine( "[billing] buy " + priceId );
				onFinished( purchases.Contains( priceId ) );
			}
			public static void RestoreAllPurchases( Action<string[]> onFinished )
			{
				Console.WriteLine( "[billing] restore" );
				onFinished( purchases.ToArray() );
			}
			public static void OpenStore()
			{
				Console.WriteLine( "[store] open this game's store page" );
			}
		}
	}

	public static class NativeInterface
	{
		public static void ShowShare( string subject, string text, string imagePath )
		{
			Console.WriteLine( "[share] " + subject + " | " + text );
		}
	}
}

namespace PriveLio.Context
{
	/// <summary>
	/// Sign-in: never signed in here, and signing in is refused.
	/// </summary>
	public class SocialPlatformBase
	{
		public static bool Authenticated { get { return false; } }

		public static void Authenticate( Action<bool> onFinished )
		{
			Console.WriteLine( "[sign-in] refused" );
			if( onFinished != null ) onFinished( false );
		}
		public static void ShowLeaderboardUI()
		{
			Console.WriteLine( "[sign-in] leaderboard" );
		}
	}

	public static class AdManager
	{
		public static void Stop() { Console.WriteLine( "[ads] stop" ); }
	}
}

public static class SocialInfoReporter
{
	public static void SyncLeaderBoard() { Console.WriteLine( "[sign-in] sync leaderboard" ); }
}

public static class ResumeAdManager
{
	public static void DeInitialize( GameObject director ) { Console.WriteLine( "[ads] resume ads off on " + director.name ); }
}

public static class AdManagerV3
{
	/// <summary>
	/// No banner is shown here.
	/// </summary>
	public static int GetBannerHeightInPixel() { return 0; }
}

public static class DWATTHelper
{
	public static void logEvent( string name, string value, string detail )
	{
		Console.WriteLine( "[analytics] " + name + " " + value + " " + detail );
	}
}

public static class BMSoundHelper
{
	public static void Play( string name, bool loop = false, float volume = 1f )
	{
		Console.WriteLine( "[sound] " + name );
	}
}
