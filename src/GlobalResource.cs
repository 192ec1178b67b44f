/*
 * Resolves images and display strings for countries and profiles from Unity's Resources folders.
 * Country flags come from one sprite atlas that is loaded once into a static array and then
 * searched by name. That name comes from GetCountryResourceName, so a flag is found only when the
 * enum value maps to the exact sprite name. Profile thumbnails are loaded on each call from a
 * fixed folder, using a file name built from the index by GetProfileResourceName. GetCountryName
 * is a separate table of on-screen text, so each country is listed twice: once for display and
 * once for asset lookup.
 */
using UnityEngine;

public static class GlobalResource {
	/// <summary>
	/// Resources-relative path, with no extension, of the country atlas. LoadAll on it yields the
	/// atlas's sub-sprites, and GetImgCountry matches against their names.
	/// </summary>
	private static readonly string COUNTRY_ATLAS_PATH = "meta/images/Country/Atlas_Country";
	private static readonly string SLOTMINI_PATH = "SlotMini/";
	/// <summary>
	/// Base file name for profile thumbnails. GetProfileResourceName uses it alone for index 0 or
	/// below and appends the index for 1 to 39.
	/// </summary>
	private static readonly string PROFILE_NAME = "profile_photo";
	/// <summary>
	/// Cache of the country atlas sprites. It is filled by the first GetImgCountry call and kept
	/// for as long as the static class lives, because nothing in this class resets it.
	/// </summary>
	private static Sprite[] arrSprCountry;

	/// <summary>
	/// Returns the flag sprite for country idx, or null. idx is cast straight to CountryCode, so it
	/// must be the enum's underlying value. The lookup name comes from GetCountryResourceName, not
	/// GetCountryName; for example, CookIslands is searched as "Cook Islands" with the space, and
	/// CocosIsland as "CocosIslands".
	/// </summary>
	public static Sprite GetImgCountry(int idx) {
		// Lazy load: LoadAll runs only while the cache is null. Whatever it returns the first
		// time, an empty array included, is kept and not loaded again on later calls.
		if(arrSprCountry == null) {
			arrSprCountry = Resources.LoadAll<Sprite>(COUNTRY_ATLAS_PATH);
		}

		// An idx of 0 or below skips the search and returns null, even though the atlas has
		// already been loaded by this point.
		if(arrSprCountry != null && idx > 0) {
			// An idx with no matching case maps to "Unknown", so it returns a sprite only if the
			// atlas holds one named exactly that.
			var name = GetCountryResourceName((CountryCode) idx);
			// Linear scan with ordinal, case-sensitive string equality. The first sprite whose
			// name matches wins, so duplicate names resolve to the earliest one in load order.
			foreach(var item in arrSprCountry) {
				if(item.name == name) return item;
			}
		}
		// Reached when idx is 0 or below, when the cache is null, or when no sprite carries the
		// mapped name.
		return null;
	}

	/// <summary>
	/// Loads a profile thumbnail texture with Resources.Load on every call; this class keeps no
	/// cache for it. For example, idx 7 gives meta/images/Profile/Profile_Thumb/profile_photo7, and
	/// idx 0 gives the same folder with profile_photo.
	/// </summary>
	public static Texture2D GetImgProfile(int idx) {
		// For idx above 39 the name part is empty, so the path ends at the folder's trailing
		// slash. GetProfileResourceName has already logged one error by the time this load runs.
		var path = "meta/images/Profile/Profile_Thumb/" + GetProfileResourceName(idx);
		var res = Resources.Load<Texture2D>(path);
		// When nothing loads, the index and the full path are logged together so the missing asset
		// can be traced. The caller gets null and must check for it before using the texture.
		if( null == res ) {
			Debug.LogError("idx : " + idx + ", Path : " + path + ", Resource Find Failed!!");
			return null;
		}
		return res;
	}

	/// <summary>
	/// Maps a country to its on-screen name. It is kept apart from GetCountryResourceName because
	/// the two strings often differ; for example, BosniaHerzegovina displays as "Bosnia _
	/// Herzegovina" while its sprite is "BosniaHerzegovina". A new enum value needs a case in both
	/// switches, or it shows as "Unknown" here and finds no specific flag there.
	/// </summary>
	public static string GetCountryName(CountryCode code) {
		switch(code) {
		case CountryCode.Afghanistan: 					return "Afghanistan";
		case CountryCode.Albania: 						return "Albania";
		case CountryCode.Algeria: 						return "Algeria";
		case CountryCode.AmericanSamoa: 				return "American Samoa";
		case CountryCode.Andorra: 						return "Andorra";
		case CountryCode.Angola: 						return "Angola";
		case CountryCode.AntiguaBarbuda: 				return "Antigua _ Barbuda";
		case CountryCode.Argentina: 					return "Argentina";
		case CountryCode.Armenia: 						return "Armenia";
		case CountryCode.Australia: 					return "Australia";
		case CountryCode.Austria: 						return "Austria";
		case CountryCode.Azerbaijan: 					return "Azerbaijan";
		case CountryCode.Bahamas: 						return "Bahamas";
		case CountryCode.Bahrain: 						return "Bahrain";
		case CountryCode.Bangladesh: 					return "Bangladesh";
		case CountryCode.Barbados: 						return "Barbados";
		case CountryCode.Belarus: 						return "Belarus";
		case CountryCode.belgium: 						return "Belgium";
		case CountryCode.Belize: 						return "Belize";
		case CountryCode.Benin: 						return "Benin";
		case CountryCode.Bolivia: 						return "Bolivia";
		case CountryCode.BosniaHerzegovina: 			return "Bosnia _ Herzegovina";
		case CountryCode.Botswana: 						return "Botswana";
		case CountryCode.Brazil: 						return "Brazil";
		case CountryCode.Brunei: 						return "Brunei";
		case CountryCode.Bulgaria: 						return "Bulgaria";
		case CountryCode.BurkinaFaso: 					return "Burkina Faso";
		case CountryCode.Burundi: 						return "Burundi";
		case CountryCode.Cambodia: 						return "Cambodia";
		case CountryCode.Cameroon: 						return "Cameroon";
		case CountryCode.Canada: 						return "Canada";
		case CountryCode.CentralAfricanRepublic: 		return "Central African Republic";
		case CountryCode.Chad: 							return "Chad";
		case CountryCode.Chile: 						return "Chile";
		case CountryCode.China: 						return "China";
		case CountryCode.Cocosisland: 					return "Cocos Islands";
		case CountryCode.Colombia: 						return "Colombia";
		case CountryCode.Comoros: 						return "Comoros";
		case CountryCode.CookIslands: 					return "Cook Islands";
		case CountryCode.CostaRica: 					return "Costa Rica";
		case CountryCode.Croatia: 						return "Croatia";
		case CountryCode.Cuba: 							return "Cuba";
		case CountryCode.Cyprus: 						return "Cyprus";
		case CountryCode.Czechia: 						return "Czechia";
		case CountryCode.DemocraticRepublicoftheCongo: 	return "Democratic Republic of the Congo";
		case CountryCode.Denmark: 						return "Denmark";
		case CountryCode.Djibouti: 						return "Djibouti";
		case CountryCode.Dominica: 						return "Dominica";
		case CountryCode.DominicanRepublic: 			return "Dominican Republic";
		case CountryCode.Ecuador: 						return "Ecuador";
		case CountryCode.Egypt: 						return "Egypt";
		case CountryCode.EquatorialGuinea: 				return "Equatorial Guinea";
		case CountryCode.Eritrea: 						return "Eritrea";
		case CountryCode.Estonia: 						return "Estonia";
		case CountryCode.Ethiopia: 						return "Ethiopia";
		case CountryCode.Faroesisland: 					return "Faroe Islands";
		case CountryCode.Fiji: 							return "Fiji";
		case CountryCode.Finland: 						return "Finland";
		case CountryCode.France: 						return "France";
		case CountryCode.Gabon: 						return "Gabon";
		case CountryCode.Gambia: 						return "Gambia";
		case CountryCode.Georgia: 						return "Georgia";
		case CountryCode.Germany: 						return "Germany";
		case CountryCode.Ghana: 						return "Ghana";
		case CountryCode.Gibraltar: 					return "Gibraltar";
		case CountryCode.Greece: 						return "Greece";
		case CountryCode.Greenland: 					return "Greenland";
		case CountryCode.Grenada: 						return "Grenada";
		case CountryCode.Guatemala: 					return "Guatemala";
		case CountryCode.GuineaBissau: 					return "Guinea-Bissau";
		case CountryCode.Guinea: 						return "Guinea";
		case CountryCode.Guyana: 						return "Guyana";
		case CountryCode.Haiti: 						return "Haiti";
		case CountryCode.Honduras: 						return "Honduras";
		case CountryCode.HongKong: 						return "Hong Kong";
		case CountryCode.Hungary: 						return "Hungary";
		case CountryCode.Iceland: 						return "Iceland";
		case CountryCode.India: 						return "India";
		case CountryCode.Indonesia: 					return "Indonesia";
		case CountryCode.Iran: 							return "Iran";
		case CountryCode.Iraq: 							return "Iraq";
		case CountryCode.Ireland: 						return "Ireland";
		case CountryCode.Israel: 						return "Israel";
		case CountryCode.Italy: 						return "Italy";
		case CountryCode.Jamaica: 						return "Jamaica";
		case CountryCode.Japan: 						return "Japan";
		case CountryCode.Jordan: 						return "Jordan";
		case CountryCode.Kazakhstan: 					return "Kazakhstan";
		case CountryCode.Kenya: 						return "Kenya";
		case CountryCode.Kiribati: 						return "Kiribati";
		case CountryCode.Kosovo: 						return "Kosovo";
		case CountryCode.Kuwait: 						return "Kuwait";
		case CountryCode.Kyrgyzstan: 					return "Kyrgyzstan";
		case CountryCode.Laos: 							return "Laos";
		case CountryCode.Latvia: 						return "Latvia";
		case CountryCode.Lebanon: 						return "Lebanon";
		case CountryCode.Lesotho: 						return "Lesotho";
		case CountryCode.Liberia: 						return "Liberia";
		case CountryCode.Libya: 						return "Libya";
		case CountryCode.Liechtenshein: 				return "Liechtenshein";
		case CountryCode.Lithuania: 					return "Lithuania";
		case CountryCode.Luxembourg: 					return "Luxembourg";
		case CountryCode.Macao: 						return "Macao";
		case CountryCode.Macedonia: 					return "Macedonia";
		case CountryCode.Madagascar: 					return "Madagascar";
		case CountryCode.Malawi: 						return "Malawi";
		case CountryCode.Malaysia: 						return "Malaysia";
		case CountryCode.Maldives: 						return "Maldives";
		case CountryCode.Mali: 							return "Mali";
		case CountryCode.Malta: 						return "Malta";
		case CountryCode.MarshallIslands: 				return "Marshall Islands";
		case CountryCode.Mauritania: 					return "Mauritania";
		case CountryCode.Mauritius: 					return "Mauritius";
		case CountryCode.Mexico: 						return "Mexico";
		case CountryCode.Micronesia: 					return "Micronesia";
		case CountryCode.Moldova: 						return "Moldova";
		case CountryCode.Monaco: 						return "Monaco";
		case CountryCode.Mongolia: 						return "Mongolia";
		case CountryCode.Montenegro: 					return "Montenegro";
		case CountryCode.Morocco: 						return "Morocco";
		case CountryCode.Mozambique: 					return "Mozambique";
		case CountryCode.Myanmar: 						return "Myanmar";
		case CountryCode.Namibia: 						return "Namibia";
		case CountryCode.Nauru: 						return "Nauru";
		case CountryCode.Nepal: 						return "Nepal";
		case CountryCode.Netherlands: 					return "Netherlands";
		case CountryCode.NewCaledonia: 					return "New Caledonia";
		case CountryCode.NewZealand: 					return "New Zealand";
		case CountryCode.Nicaragua: 					return "Nicaragua";
		case CountryCode.Niger: 						return "Niger";
		case CountryCode.Nigeria: 						return "Nigeria";
		case CountryCode.Niue: 							return "Niue";
		case CountryCode.NorthKorea: 					return "North Korea";
		case CountryCode.Norway: 						return "Norway";
		case CountryCode.Oman: 							return "Oman";
		case CountryCode.Pakistan: 						return "Pakistan";
		case CountryCode.Palau: 						return "Palau";
		case CountryCode.Palestine: 					return "Palestine";
		case CountryCode.Panama: 						return "Panama";
		case CountryCode.PapuaNewGuinea: 				return "Papua New Guinea";
		case CountryCode.Paraguay: 						return "Paraguay";
		case CountryCode.Peru: 							return "Peru";
		case CountryCode.Philippines: 					return "Philippines";
		case CountryCode.Poland: 						return "Poland";
		case CountryCode.Portugal: 						return "Portugal";
		case CountryCode.PuertoRico: 					return "Puerto Rico";
		case CountryCode.Qatar: 						return "Qatar";
		case CountryCode.Romania: 						return "Romania";
		case CountryCode.Russia: 						return "Russia";
		case CountryCode.Rwanda: 						return "Rwanda";
		case CountryCode.SaintKittsandNevis: 			return "Saint Kitts and Nevis";
		case CountryCode.SaintVincentandtheGrenadines: 	return "Saint Vincent and the Grenadines";
		case CountryCode.Samoa: 						return "Samoa";
		case CountryCode.SanMarino: 					return "San Marino";
		case CountryCode.SaoTomeandPrincipe: 			return "Sao Tome and Principe";
		case CountryCode.SaudiArabia: 					return "Saudi Arabia";
		case CountryCode.Senegal: 						return "Senegal";
		case CountryCode.Serbia: 						return "Serbia";
		case CountryCode.Seychelles: 					return "Seychelles";
		case CountryCode.SierraLeone: 					return "Sierra Leone";
		case CountryCode.Singapore: 					return "Singapore";
		case CountryCode.Slovakia: 						return "Slovakia";
		case CountryCode.Slovenia: 						return "Slovenia";
		case CountryCode.SolomonIslands: 				return "Solomon Islands";
		case CountryCode.Somalia: 						return "Somalia";
		case CountryCode.SouthAfrica: 					return "South Africa";
		case CountryCode.SouthKorea: 					return "South Korea";
		case CountryCode.SouthSudan: 					return "South Sudan";
		case CountryCode.Spain: 						return "Spain";
		case CountryCode.SriLanka: 						return "Sri Lanka";
		case CountryCode.Sudan: 						return "Sudan";
		case CountryCode.Suriname: 						return "Suriname";
		case CountryCode.Swaziland: 					return "Swaziland";
		case CountryCode.Sweden: 						return "Sweden";
		case CountryCode.Switzerland: 					return "Switzerland";
		case CountryCode.Syria: 						return "Syria";
		case CountryCode.Taiwan: 						return "Taiwan";
		case CountryCode.Tajikistan: 					return "Tajikistan";
		case CountryCode.Tanzania: 						return "Tanzania";
		case CountryCode.Thailand: 						return "Thailand";
		case CountryCode.Togo: 							return "Togo";
		case CountryCode.Tonga: 						return "Tonga";
		case CountryCode.TrinidadandTobago: 			return "Trinidad and Tobago";
		case CountryCode.Tunisia: 						return "Tunisia";
		case CountryCode.Turkey: 						return "Turkey";
		case CountryCode.Turkmenistan: 					return "Turkmenistan";
		case CountryCode.Tuvalu: 						return "Tuvalu";
		case CountryCode.Uganda: 						return "Uganda";
		case CountryCode.Ukraine: 						return "Ukraine";
		case CountryCode.UnitedArabEmirates: 			return "United Arab Emirates";
		case CountryCode.UnitedKingdomGreatBritain: 	return "United Kingdom(Great Britain)";
		case CountryCode.UnitedStatesofAmerica: 		return "United States of America";
		case CountryCode.Uruguay: 						return "Uruguay";
		case CountryCode.USVirginIslands: 				return "U.S. Virgin Islands";
		case CountryCode.Vanutau: 						return "Vanuatu";
		case CountryCode.VaticanCity: 					return "Vatican City";
		case CountryCode.Venezuela: 					return "Venezuela";
		case CountryCode.VietNam: 						return "Viet Nam";
		case CountryCode.Yemen: 						return "Yemen";
		case CountryCode.Zambia: 						return "Zambia";
		case CountryCode.Zimbabwe: 						return "Zimbabwe";
		// Any value without a case falls back to "Unknown", including an integer outside the enum
		// that was cast to CountryCode.
		default: return "Unknown";
		}
	}

	/// <summary>
	/// Generic loader keyed by either a name or a position. With a string name_, it loads every
	/// asset of type T under atlas_ and returns the first whose name equals the string. With an int
	/// name_, it returns the asset at that position in LoadAll's order. Any other type, an
	/// unmatched name, or an index at or past the array length returns null. The whole folder is
	/// loaded on every call, unlike the cached country array.
	/// </summary>
	private static T LoadResource<T>(string atlas_, object name_) where T : Object
	{
		// The type test selects the lookup mode at run time; passing a boxed int picks the
		// positional branch even if a name such as "3" was meant.
		if (name_ is string)
		{
			string resourceName = (string) name_;
			// The folder is loaded inside each branch, so a call with an unsupported key type
			// loads nothing.
			T[] resources = Resources.LoadAll<T>(atlas_);
			for (int index = 0; index < resources.Length; ++index)
			{
				T resource = resources[index];
				// Ordinal, case-sensitive comparison. The first match wins, so two assets with the
				// same name resolve to whichever LoadAll listed first.
				if (resource.name == resourceName)
				{
					return resource;
				}
			}
		}
		else if (name_ is int)
		{
			// This index refers to the order LoadAll returns, so it is meaningful only while the
			// folder's contents stay the same.
			T[] resources = Resources.LoadAll<T>(atlas_);
			int resourceIndex = (int) name_;
			// Only the upper bound is tested. Example: with 3 assets loaded, index 2 returns the
			// last one, and index 3 falls through to null.
			if (resourceIndex < resources.Length)
			{
				return resources[resourceIndex];
			}
		}
		// Shared null result for every case above that finds no match.
		return null;
	}

	/// <summary>
	/// Maps a country to the exact sprite name inside the country atlas; GetImgCountry uses it for
	/// its lookup. Each string must match the sprite name character for character, spaces and case
	/// included. That is why a few names keep spaces, such as "Burkina Faso", "Cook Islands" and
	/// "Democratic Republicofthe Congo", while most are joined. Changing a string here makes
	/// GetImgCountry return null for that country unless a sprite with the new name exists.
	/// </summary>
	private static string GetCountryResourceName(CountryCode code) {
		switch(code) {
		case CountryCode.Afghanistan: 					return "Afghanistan";
		case CountryCode.Albania: 						return "Albania";
		case CountryCode.Algeria: 						return "Algeria";
		case CountryCode.AmericanSamoa: 				return "AmericanSamoa";
		case CountryCode.Andorra: 						return "Andorra";
		case CountryCode.Angola: 						return "Angola";
		case CountryCode.AntiguaBarbuda: 				return "AntiguaBarbuda";
		case CountryCode.Argentina: 					return "Argentina";
		case CountryCode.Armenia: 						return "Armenia";
		case CountryCode.Australia: 					return "Australia";
		case CountryCode.Austria: 						return "Austria";
		case CountryCode.Azerbaijan: 					return "Azerbaijan";
		case CountryCode.Bahamas: 						return "Bahamas";
		case CountryCode.Bahrain: 						return "Bahrain";
		case CountryCode.Bangladesh: 					return "Bangladesh";
		case CountryCode.Barbados: 						return "Barbados";
		case CountryCode.Belarus: 						return "Belarus";
		case CountryCode.belgium: 						return "Belgium";
		case CountryCode.Belize: 						return "Belize";
		case CountryCode.Benin: 						return "Benin";
		case CountryCode.Bolivia: 						return "Bolivia";
		case CountryCode.BosniaHerzegovina: 			return "BosniaHerzegovina";
		case CountryCode.Botswana: 						return "Botswana";
		case CountryCode.Brazil: 						return "Brazil";
		case CountryCode.Brunei: 						return "Brunei";
		case CountryCode.Bulgaria: 						return "Bulgaria";
		case CountryCode.BurkinaFaso: 					return "Burkina Faso";
		case CountryCode.Burundi: 						return "Burundi";
		case CountryCode.Cambodia: 						return "Cambodia";
		case CountryCode.Cameroon: 						return "Cameroon";
		case CountryCode.Canada: 						return "Canada";
		case CountryCode.CentralAfricanRepublic: 		return "CentralAfricanRepublic";
		case CountryCode.Chad: 							return "Chad";
		case CountryCode.Chile: 						return "Chile";
		case CountryCode.China: 						return "China";
		case CountryCode.Cocosisland: 					return "CocosIslands";
		case CountryCode.Colombia: 						return "Colombia";
		case CountryCode.Comoros: 						return "Comoros";
		case CountryCode.CookIslands: 					return "Cook Islands";
		case CountryCode.CostaRica: 					return "CostaRica";
		case CountryCode.Croatia: 						return "Croatia";
		case CountryCode.Cuba: 							return "Cuba";
		case CountryCode.Cyprus: 						return "Cyprus";
		case CountryCode.Czechia: 						return "Czechia";
		case CountryCode.DemocraticRepublicoftheCongo: 	return "Democratic Republicofthe Congo";
		case CountryCode.Denmark: 						return "Denmark";
		case CountryCode.Djibouti: 						return "Djibouti";
		case CountryCode.Dominica: 						return "Dominica";
		case CountryCode.DominicanRepublic: 			return "DominicanRepublic";
		case CountryCode.Ecuador: 						return "Ecuador";
		case CountryCode.Egypt: 						return "Egypt";
		case CountryCode.EquatorialGuinea: 				return "Equatorial Guinea";
		case CountryCode.Eritrea: 						return "Eritrea";
		case CountryCode.Estonia: 						return "Estonia";
		case CountryCode.Ethiopia: 						return "Ethiopia";
		case CountryCode.Faroesisland: 					return "Faroeislands";
		case CountryCode.Fiji: 							return "Fiji";
		case CountryCode.Finland: 						return "Finland";
		case CountryCode.France: 						return "France";
		case CountryCode.Gabon: 						return "Gabon";
		case CountryCode.Gambia: 						return "Gambia";
		case CountryCode.Georgia: 						return "Georgia";
		case CountryCode.Germany: 						return "Germany";
		case CountryCode.Ghana: 						return "Ghana";
		case CountryCode.Gibraltar: 					return "Gibraltar";
		case CountryCode.Greece: 						return "Greece";
		case CountryCode.Greenland: 					return "Greenland";
		case CountryCode.Grenada: 						return "Grenada";
		case CountryCode.Guatemala: 					return "Guatemala";
		case CountryCode.GuineaBissau: 					return "GuineaBissau";
		case CountryCode.Guinea: 						return "Guinea";
		case CountryCode.Guyana: 						return "Guyana";
		case CountryCode.Haiti: 						return "Haiti";
		case CountryCode.Honduras: 						return "Honduras";
		case CountryCode.HongKong: 						return "Hong Kong";
		case CountryCode.Hungary: 						return "Hungary";
		case CountryCode.Iceland: 						return "Iceland";
		case CountryCode.India: 						return "India";
		case CountryCode.Indonesia: 					return "Indonesia";
		case CountryCode.Iran: 							return "Iran";
		case CountryCode.Iraq: 							return "Iraq";
		case CountryCode.Ireland: 						return "Ireland";
		case CountryCode.Israel: 						return "Israel";
		case CountryCode.Italy: 						return "Italy";
		case CountryCode.Jamaica: 						return "Jamaica";
		case CountryCode.Japan: 						return "Japan";
		case CountryCode.Jordan: 						return "Jordan";
		case CountryCode.Kazakhstan: 					return "Kazakhstan";
		case CountryCode.Kenya: 						return "Kenya";
		case CountryCode.Kiribati: 						return "Kiribati";
		case CountryCode.Kosovo: 						return "Kosovo";
		case CountryCode.Kuwait: 						return "Kuwait";
		case CountryCode.Kyrgyzstan: 					return "Kyrgyzstan";
		case CountryCode.Laos: 							return "Laos";
		case CountryCode.Latvia: 						return "Latvia";
		case CountryCode.Lebanon: 						return "Lebanon";
		case CountryCode.Lesotho: 						return "Lesotho";
		case CountryCode.Liberia: 						return "Liberia";
		case CountryCode.Libya: 						return "Libya";
		case CountryCode.Liechtenshein: 				return "Liechtenshein";
		case CountryCode.Lithuania: 					return "Lithuania";
		case CountryCode.Luxembourg: 					return "Luxembourg";
		case CountryCode.Macao: 						return "Macao";
		case CountryCode.Macedonia: 					return "Macedonia";
		case CountryCode.Madagascar: 					return "Madagascar";
		case CountryCode.Malawi: 						return "Malawi";
		case CountryCode.Malaysia: 						return "Malaysia";
		case CountryCode.Maldives: 						return "Maldives";
		case CountryCode.Mali: 							return "Mali";
		case CountryCode.Malta: 						return "Malta";
		case CountryCode.MarshallIslands: 				return "MarshallIslands";
		case CountryCode.Mauritania: 					return "Mauritania";
		case CountryCode.Mauritius: 					return "Mauritius";
		case CountryCode.Mexico: 						return "Mexico";
		case CountryCode.Micronesia: 					return "Micronesia";
		case CountryCode.Moldova: 						return "Moldova";
		case CountryCode.Monaco: 						return "Monaco";
		case CountryCode.Mongolia: 						return "Mongolia";
		case CountryCode.Montenegro: 					return "Montenegro";
		case CountryCode.Morocco: 						return "Morocco";
		case CountryCode.Mozambique: 					return "Mozambique";
		case CountryCode.Myanmar: 						return "Myanmar";
		case CountryCode.Namibia: 						return "Namibia";
		case CountryCode.Nauru: 						return "Nauru";
		case CountryCode.Nepal: 						return "Nepal";
		case CountryCode.Netherlands: 					return "Netherlands";
		case CountryCode.NewCaledonia: 					return "NewCaledonia";
		case CountryCode.NewZealand: 					return "NewZealand";
		case CountryCode.Nicaragua: 					return "Nicaragua";
		case CountryCode.Niger: 						return "Niger";
		case CountryCode.Nigeria: 						return "Nigeria";
		case CountryCode.Niue: 							return "Niue";
		case CountryCode.NorthKorea: 					return "NorthKorea";
		case CountryCode.Norway: 						return "Norway";
		case CountryCode.Oman: 							return "Oman";
		case CountryCode.Pakistan: 						return "Pakistan";
		case CountryCode.Palau: 						return "Palau";
		case CountryCode.Palestine: 					return "Palestine";
		case CountryCode.Panama: 						return "Panama";
		case CountryCode.PapuaNewGuinea: 				return "PapuaNewGuinea";
		case CountryCode.Paraguay: 						return "Paraguay";
		case CountryCode.Peru: 							return "Peru";
		case CountryCode.Philippines: 					return "Philippines";
		case CountryCode.Poland: 						return "Poland";
		case CountryCode.Portugal: 						return "Portugal";
		case CountryCode.PuertoRico: 					return "Puerto Rico";
		case CountryCode.Qatar: 						return "Qatar";
		case CountryCode.Romania: 						return "Romania";
		case CountryCode.Russia: 						return "Russia";
		case CountryCode.Rwanda: 						return "Rwanda";
		case CountryCode.SaintKittsandNevis: 			return "SaintKittsandNevis";
		case CountryCode.SaintVincentandtheGrenadines: 	return "SaintVincentand the Grenadines";
		case CountryCode.Samoa: 						return "Samoa";
		case CountryCode.SanMarino: 					return "SanMarino";
		case CountryCode.SaoTomeandPrincipe: 			return "SaoTomeandPrincipe";
		case CountryCode.SaudiArabia: 					return "Saudi Arabia";
		case CountryCode.Senegal: 						return "Senegal";
		case CountryCode.Serbia: 						return "Serbia";
		case CountryCode.Seychelles: 					return "Seychelles";
		case CountryCode.SierraLeone: 					return "SierraLeone";
		case CountryCode.Singapore: 					return "Singapore";
		case CountryCode.Slovakia: 						return "Slovakia";
		case CountryCode.Slovenia: 						return "Slovenia";
		case CountryCode.SolomonIslands: 				return "SolomonIslands";
		case CountryCode.Somalia: 						return "Somalia";
		case CountryCode.SouthAfrica: 					return "SouthAfrica";
		case CountryCode.SouthKorea: 					return "SouthKorea";
		case CountryCode.SouthSudan: 					return "SouthSudan";
		case CountryCode.Spain: 						return "Spain";
		case CountryCode.SriLanka: 						return "SriLanka";
		case CountryCode.Sudan: 						return "Sudan";
		case CountryCode.Suriname: 						return "Suriname";
		case CountryCode.Swaziland: 					return "Swaziland";
		case CountryCode.Sweden: 						return "Sweden";
		case CountryCode.Switzerland: 					return "Switzerland";
		case CountryCode.Syria: 						return "Syria";
		case CountryCode.Taiwan: 						return "Taiwan";
		case CountryCode.Tajikistan: 					return "Tajikistan";
		case CountryCode.Tanzania: 						return "Tanzania";
		case CountryCode.Thailand: 						return "Thailand";
		case CountryCode.Togo: 							return "Togo";
		case CountryCode.Tonga: 						return "Tonga";
		case CountryCode.TrinidadandTobago: 			return "TrinidadandTobago";
		case CountryCode.Tunisia: 						return "Tunisia";
		case CountryCode.Turkey: 						return "Turkey";
		case CountryCode.Turkmenistan: 					return "Turkmenistan";
		case CountryCode.Tuvalu: 						return "Tuvalu";
		case CountryCode.Uganda: 						return "Uganda";
		case CountryCode.Ukraine: 						return "Ukraine";
		case CountryCode.UnitedArabEmirates: 			return "UnitedArab Emirates";
		case CountryCode.UnitedKingdomGreatBritain: 	return "United Kingdom(Great Britain)";
		case CountryCode.UnitedStatesofAmerica: 		return "UnitedStatesofAmerica";
		case CountryCode.Uruguay: 						return "Uruguay";
		case CountryCode.USVirginIslands: 				return "USVirginIslands";
		case CountryCode.Vanutau: 						return "Vanuatu";
		case CountryCode.VaticanCity: 					return "Vatican City";
		case CountryCode.Venezuela: 					return "Venezuela";
		case CountryCode.VietNam: 						return "VietNam";
		case CountryCode.Yemen: 						return "Yemen";
		case CountryCode.Zambia: 						return "Zambia";
		case CountryCode.Zimbabwe: 						return "Zimbabwe";
		// Unmapped values search the atlas for a sprite literally named "Unknown".
		default: return "Unknown";
		}
	}

	/// <summary>
	/// Builds the thumbnail file name from an index, with no folder and no extension, for use in
	/// GetImgProfile's path.
	/// </summary>
	private static string GetProfileResourceName(int idx) {
		// 39 is the highest accepted index. Above it, an error is logged and an empty string is
		// returned instead of a name, so the load that follows targets only the folder path.
		if(idx > 39) {
			Debug.LogError("idx : " + idx.ToString() + ", Find Failed!!");
			return string.Empty;
		} 

		// 1 to 39 append the number, so 12 becomes profile_photo12. 0 and every negative index
		// share the plain profile_photo, so negatives never reach the error branch.
		string profileName = (idx >= 1) ? PROFILE_NAME + idx.ToString() : PROFILE_NAME;

		return profileName;
	}

	/// <summary>
	/// Builds a slot thumbnail file name using 1-based numbering: idx 0 gives slot_small_1.png and
	/// idx 4 gives slot_small_5.png. The result includes the .png extension and no folder.
	/// </summary>
	private static string GetSlotMiniResourceName(int idx) {
		var slotMiniName = string.Format("slot_small_{0}.png", idx + 1);
		return slotMiniName;
	}
}
