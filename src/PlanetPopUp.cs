/// <summary>
/// The popup list of planets and Earth skins; it has selection and onSelectionChange as
/// UIPopupList has them.
/// </summary>
public class PlanetPopUp : UIPopupList
{
}
