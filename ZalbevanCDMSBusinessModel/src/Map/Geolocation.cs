/*
 * Maps a geocoding reply in OpenStreetMap style. RootObject holds the place and OSM ids, licence,
 * latitude and longitude as strings, and a display name. It also holds a nested Address with road,
 * suburb, city, district, state, postcode and country parts.
 */
using System.Runtime.Serialization;

namespace Zalbevan.CDMS.BusinessModel.Map
{
	public class RootObject
	{
		[DataMember]
		public string place_id { get; set; }

		[DataMember]
		public string licence { get; set; }

		[DataMember]
		public string osm_type { get; set; }

		[DataMember]
		public string osm_id { get; set; }

		/// <summary>
		/// Coordinates stay strings here and must be parsed before any arithmetic.
		/// </summary>
		[DataMember]
		public string lat { get; set; }

		[DataMember]
		public string lon { get; set; }

		[DataMember]
		public string display_name { get; set; }

		[DataMember]
		public Address address { get; set; }
	}

	/// <summary>
	/// Address is a [DataContract], so DataContractSerializer maps only its [DataMember]
	/// properties; RootObject does not carry that attribute.
	/// </summary>
	[DataContract]
	public class Address
	{
		[DataMember]
		public string road { get; set; }

		[DataMember]
		public string suburb { get; set; }

		[DataMember]
		public string city { get; set; }

		[DataMember]
		public string state_district { get; set; }

		[DataMember]
		public string state { get; set; }

		[DataMember]
		public string postcode { get; set; }

		[DataMember]
		public string country { get; set; }

		[DataMember]
		public string country_code { get; set; }
	}
}
