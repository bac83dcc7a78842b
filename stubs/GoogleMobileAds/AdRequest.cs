// Stand-in for the Google Mobile Ads plug-in's AdRequest and its Builder: only holds what the request asks for.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Holds the test devices, extras and child-directed tag a Builder collects, copying them at
	/// Build so later Builder calls leave the request unchanged; ToString lists them, and nothing
	/// is sent.
	/// </summary>
	public class AdRequest
	{
		readonly List<string> dispositivosPrueba;
		readonly Dictionary<string, string> extras;

		AdRequest(Builder builder)
		{
			dispositivosPrueba = new List<string>(builder.dispositivosPrueba);
			extras = new Dictionary<string, string>(builder.extras);
			TagForChildDirectedTreatment = builder.paraNinos;
		}

		public bool? TagForChildDirectedTreatment { get; private set; }

		public override string ToString()
		{
			string texto = "test devices [" + string.Join(", ", dispositivosPrueba) + "]";
			foreach (KeyValuePair<string, string> extra in extras)
				texto += ", " + extra.Key + "=" + extra.Value;
			if (TagForChildDirectedTreatment.HasValue)
				texto += ", child directed " + TagForChildDirectedTreatment.Value;
			return texto;
		}

		public class Builder
		{
			internal readonly List<string> dispositivosPrueba = new List<string>();
			internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();
			internal bool? paraNinos;

			public Builder AddTestDevice(string deviceId)
			{
				dispositivosPrueba.Add(deviceId);
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
			{
				paraNinos = tagForChildDirectedTreatment;
				return this;
			}

			public Builder AddExtra(string key, string value)
			{
				extras[key] = value;
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(this);
			}
		}
	}
}
