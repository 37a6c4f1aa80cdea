// Stand-in for the VMAX ads SDK's Java plugins (wallet, reward video, offerwall), reached through the JNI bridge stand-in: the wallet keeps its total and answers the handler object by message on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.vmax.unity.plugin.android
{
	public class WalletElementPlugin
	{
		static Dictionary<string, long> m_totals = new Dictionary<string, long>();
		string m_walletName;
		string m_handlerName;

		public WalletElementPlugin(string walletName)
		{
			m_walletName = walletName;
			if (!m_totals.ContainsKey(walletName))
			{
				m_totals[walletName] = 0;
			}
		}

		public void setWalletListener()
		{
		}

		public void setCallbackHandlerName(string callbackHandlerName)
		{
			m_handlerName = callbackHandlerName;
		}

		public void getTotalVirtualCurrency()
		{
			answer("onUpdateVirtualCurrency", m_totals[m_walletName].ToString());
		}

		public void awardVirtualCurrency(string currency)
		{
			m_totals[m_walletName] += Convert.ToInt64(currency);
			answer("onUpdateVirtualCurrency", m_totals[m_walletName].ToString());
		}

		public void spendVirtualCurrency(string currency)
		{
			long amount = Convert.ToInt64(currency);
			if (amount > m_totals[m_walletName])
			{
				answer("onUpdateFailedVirtualCurrency", "Insufficient balance in " + m_walletName);
				return;
			}
			m_totals[m_walletName] -= amount;
			answer("onUpdateVirtualCurrency", m_totals[m_walletName].ToString());
		}

		public void setCurrencyIcon(string drawableIconName)
		{
		}

		void answer(string method, string arg)
		{
			string handlerName = m_handlerName;
			StandIn.Later(delegate()
			{
				GameObject handler = GameObject.Find(handlerName);
				if (handler != null)
				{
					handler.SendMessage(method, arg);
				}
			});
		}
	}

	public class RewardVideoPlugin
	{
		public RewardVideoPlugin(string walletName)
		{
		}

		public void setDelegate()
		{
		}

		public void setCallbackHandlerName(string callbackHandlerName)
		{
		}

		public void setPrePopupEnabled(bool enabled)
		{
		}

		public void setPostPopupEnabled(bool enabled)
		{
		}

		public void setNoFillPopupEnabled(bool enabled)
		{
		}

		public void setImpressionCapPopupEnabled(bool enabled)
		{
		}

		public void setAdInterruptedPopup(bool enabled)
		{
		}
	}

	public class OfferwallPlugin
	{
		public OfferwallPlugin(string walletName)
		{
		}
	}
}
