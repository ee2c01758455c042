/*
 * Holds one downloadable content entry's Steam app id, name and availability flag.
 */
using Steamworks;

namespace HeathenEngineering.SteamApi.Foundation
{
	public struct AppDlcData
	{
		public AppId_t appId;

		public string name;

		public bool available;
	}
}
