/// <summary>
/// One column each in Language.txt, in this order after the id.
/// </summary>
public enum LanguageType
{
    CH,
    KR,
    Ja,
}
