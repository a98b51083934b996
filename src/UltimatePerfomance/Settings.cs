/*
 * Creates seven boolean entries in the BepInEx config file Config.FileConfig and writes them back
 * on request. The static constructor binds each entry once, using two strings from
 * ResourceDecryptor.DecryptEntry, each passed through StringTrimmer.TrimLastChar, as section and
 * key. Each default is true when ConfigValues.boj returns nonzero for an integer expression. Every
 * member reads or writes that same ConfigFile.
 */
using BepInEx.Configuration;

namespace TorleDor.UltimatePerfomance;

internal static class Settings
{
	internal static ConfigEntry<bool> GrassOption { get; set; }

	internal static ConfigEntry<bool> ShadowsOption { get; set; }

	internal static ConfigEntry<bool> OptimizeOption { get; set; }

	internal static ConfigEntry<bool> WeatherOption { get; set; }

	internal static ConfigEntry<bool> WavesOption { get; set; }

	internal static ConfigEntry<bool> LongHandOption { get; set; }

	internal static ConfigEntry<bool> LeftRightHandOption { get; set; }

	/// <summary>
	/// The empty body is enough to load the settings. Calling any static member first runs the
	/// static constructor, which binds and reads every entry.
	/// </summary>
	internal static void LoadSettings()
	{
	}

	/// <summary>
	/// Saves to Config.FileConfig, the file the entries were bound to, so their current values are
	/// persisted.
	/// </summary>
	internal static void SaveSettings()
	{
		SaveConfigFile(Config.FileConfig);
	}

	internal static void SaveConfigFile(ConfigFile configFile)
	{
		configFile.Save();
	}

	/// <summary>
	/// Runs once, before first use. Bind takes a value already stored in the file under that
	/// section and key, and uses the computed default only when none exists. Each entry reads an
	/// even index for its section and the next index for its key.
	/// </summary>
	static Settings()
	{
		// Picks amf when amc exceeds amd, otherwise ame, then shifts the result right by jc.
		int grassDefault = ConfigValues.amc > ConfigValues.amd ? ConfigValues.amf : ConfigValues.ame;
		// A null ConfigDescription binds the entry without any description text.
		GrassOption = Config.FileConfig.Bind(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 164)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 165)), ConfigValues.boj(grassDefault >> ConfigValues.jc) != 0, (ConfigDescription)null);
		ShadowsOption = Config.FileConfig.Bind(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 154)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 155)), ConfigValues.boj((ConfigValues.amg ^ (ConfigValues.amh << ConfigValues.ami)) - ConfigValues.jc) != 0, (ConfigDescription)null);
		OptimizeOption = Config.FileConfig.Bind(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 152)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 153)), ConfigValues.boj(ConfigValues.amj - (ConfigValues.amk >> ConfigValues.aml) - ConfigValues.jc) != 0, (ConfigDescription)null);
		WeatherOption = Config.FileConfig.Bind(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 156)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 157)), ConfigValues.boj(ConfigValues.amm + (ConfigValues.amn << ConfigValues.amo) - ConfigValues.jc) != 0, (ConfigDescription)null);
		WavesOption = Config.FileConfig.Bind(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 158)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 159)), ConfigValues.boj(ConfigValues.amp ^ (ConfigValues.amq | ConfigValues.amr) ^ ConfigValues.jc) != 0, (ConfigDescription)null);
		LongHandOption = Config.FileConfig.Bind(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 160)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 161)), ConfigValues.boj(ConfigValues.ame << ConfigValues.jc) != 0, (ConfigDescription)null);
		LeftRightHandOption = Config.FileConfig.Bind(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 162)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 163)), ConfigValues.boj((ConfigValues.ams ^ ~ConfigValues.amt) + ConfigValues.jc) != 0, (ConfigDescription)null);
	}
}
