using System;
using UnityEngine;

/// <summary>
/// What differs between the sites. The running site is the class named by the Site setting
/// (Resources/Site).
/// </summary>
public abstract class VLSiteData
{
	private const string SITE_SETTING = "Site";

	private static VLSiteData _Site;

	/// <summary>
	/// Created on first use from the setting and kept.
	/// </summary>
	public static VLSiteData Site
	{
		get
		{
			if (_Site == null)
			{
				string name = (Resources.Load(SITE_SETTING) as TextAsset).text.Trim();
				_Site = (VLSiteData)Activator.CreateInstance(Type.GetType(name, true));
			}
			return _Site;
		}
	}

	// The site's folder on the server.
	protected abstract string SiteDomain { get; }

	// SiteDomain for VLDirectory.
	internal string Domain { get { return SiteDomain; } }

	public abstract IVLLanguage Language { get; }

	public abstract string MenuBgm { get; }

	public abstract string StoreURL { get; }

	public abstract string ExtraSeasonId { get; }

	public abstract bool isQualityReviewFlag { get; }

	public string Package { get { return Application.identifier; } }

	// How many times the store review dialog may be shown.
	public int ReviewCount { get { return 1; } }
}
