// Stand-in for the Audience Network SDK's Android utility bridge: the device's sizes are the stand-in Screen's.
using UnityEngine;

namespace AudienceNetwork.Utility
{
	internal interface IAdUtilityBridge
	{
		double deviceWidth();
		double deviceHeight();
		double width();
		double height();
		double convert(double deviceSize);
		void prepare();
	}

	internal class AdUtilityBridgeAndroid : AdUtilityBridge
	{
		public override double deviceWidth()
		{
			return Screen.width;
		}

		public override double deviceHeight()
		{
			return Screen.height;
		}

		public override double width()
		{
			return deviceWidth() / convert(deviceWidth());
		}

		public override double height()
		{
			return deviceHeight() / convert(deviceHeight());
		}
	}
}
