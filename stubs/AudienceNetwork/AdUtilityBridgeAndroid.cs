// Stand-in for the Audience Network SDK's Android utility bridge: it keeps the base bridge's fixed sizes.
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
	}
}
