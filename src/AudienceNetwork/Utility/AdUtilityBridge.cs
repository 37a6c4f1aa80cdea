/*
 * Supplies the ad utility bridge, chosen once when the static constructor runs: Android gets an
 * Android-specific implementation, and every other platform gets this class through Instance. Here
 * the virtual methods return fixed screen sizes and a fixed conversion factor, and prepare does
 * nothing.
 */
using UnityEngine;

namespace AudienceNetwork.Utility
{
    // MARK: - AdUtilityBridge

    internal class AdUtilityBridge : IAdUtilityBridge
    {
        public static readonly IAdUtilityBridge Instance;

        private static IAdUtilityBridge createInstance()
        {
            // Only Android gets the Android bridge; every other platform gets this one.
            if (Application.platform == RuntimePlatform.Android)
            {
                return new AdUtilityBridgeAndroid();
            }
            return new AdUtilityBridge();
        }

        static AdUtilityBridge()
        {
            Instance = createInstance ();
        }

        internal AdUtilityBridge() : base() { /* Preventing multiple instances */ }

        public virtual double deviceWidth()
        {
			return 2208.0;
		}


		public virtual double deviceHeight()
        {
			return 1242.0;
		}


		public virtual double width()
        {
			return 1104.0;
		}


		public virtual double height()
        {
			return 621.0;
		}


		/// <summary>
		/// The result is 2.0 for any input, which is the ratio of deviceWidth to width (2208 /
		/// 1104).
		/// </summary>
		public virtual double convert(double deviceSize)
        {
			return 2.0;
		}


        public virtual void prepare()
        {
        }
	}
}
