/// <summary>
/// Profile gender as saved: the index of the gender dropdown (UIPopup_ProfileEdit), where any
/// later index is a custom gender.
/// </summary>
public enum GENDER_TYPE
{
    FEMALE = 0,
    MALE = 1,
}
