/*
 * Holds a zone id string and a zone type, both set together by the constructor.
 */
using UnityEngine;

public class ADCVideoZone  {
    // some public members

    public ADCVideoZoneType zoneType;
    public string zoneId = string.Empty;

    public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
    {
        zoneId = newZoneId;
        zoneType = newVideoZoneType;
    }

}
