/// <summary>
/// The language a site is built for; compare with the instances in VLLanguage.
/// </summary>
public interface IVLLanguage
{
}
