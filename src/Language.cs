/// <summary>
/// The order matches FilesNames and TextName in LocalizationManager.
/// </summary>
public enum Language
{
    EN,
    JP,
    FR,
    CN,
    AR
}
