/*
 * Starts and ends an InMobi session on Android and iPhone players through one shared instance.
 * Initialize picks the app ID for the running platform and then opens the session. Release closes
 * the session and then destroys the scene hierarchy that holds the InMobi manager, so Release
 * belongs after Initialize. On any other platform both calls return at once.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;

namespace Marketing.InMobi {
	public sealed class InMobiIntegration
	{
		/// <summary>
		/// Set by Initialize and passed to the init call; it stays null until Initialize runs on a
		/// supported platform.
		/// </summary>
		private string
			_actualAppId;
		
		#region Singleton Pattern
		private InMobiIntegration () {}
		private readonly static InMobiIntegration
		_Instance = new InMobiIntegration ();

		public static InMobiIntegration	Instance
		{
			get
			{
				return _Instance;
			}
		}
		#endregion
		private static bool	IsPlatformSupported
		{
			get 
			{
				return (Application.platform == RuntimePlatform.Android || 
				        Application.platform == RuntimePlatform.IPhonePlayer);
			}
		}

		public void Initialize ()
		{
			if (!IsPlatformSupported)
				return;

			switch (Application.platform)
			{
			case RuntimePlatform.Android	:
				_actualAppId = "YOUR_INMOBI_ANDROID_APP_ID";
				break;
			case RuntimePlatform.IPhonePlayer	:
				_actualAppId = "YOUR_INMOBI_IOS_APP_ID";
				break;
			}
			InMobiAndroid.init (_actualAppId, null);
			
			InMobiAndroid.startSessionManually (null);
		}

		public void Release ()
		{
			if (!IsPlatformSupported)
				return;
			
			InMobiAndroid.endSessionManually (null);
			Cleanup (); 
		}
		
		// for destroy InmobiAndroid and clear data
		private static void Cleanup ()
		{
			GameObject objectInEditor = null;
			
			// The root of the manager's hierarchy is destroyed, not only the manager's own object;
			// with no manager in the scene nothing is destroyed.
			var inMobiAndroidManager = UnityEngine.Object.FindObjectOfType (typeof (InMobiAndroidManager)) as InMobiAndroidManager;
			
			if (inMobiAndroidManager != null)
			{
				objectInEditor = inMobiAndroidManager.transform.root.gameObject;
			}
			
			if (objectInEditor == null)
				return;
			
			// In the editor the object is removed at once; in a player, Destroy removes it at the
			// end of the frame.
			if( Application.isEditor )
			{
				GameObject.DestroyImmediate (objectInEditor);
			}
			else
			{
				GameObject.Destroy (objectInEditor);
			}
		}
	}
}
