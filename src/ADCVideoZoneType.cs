/// <summary>
/// Names three kinds of video zone, with None as the default value.
/// </summary>
public enum ADCVideoZoneType
{
    None,
    Interstitial,
    V4VC,
}
