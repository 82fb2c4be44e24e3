namespace Mars.quariVia.Ps.Camera.Sys.Const
{
    /// <summary>
    /// PTP operation codes the camera layer sends.
    /// </summary>
    public enum PTPOpCode : ushort
    {
        /// <summary>
        /// These are the standard PTP operation codes. The type is ushort because the container
        /// header holds the code in 16 bits.
        /// </summary>
        OpenSession = 0x1002,
        CloseSession = 0x1003,
        GetStorageIDs = 0x1004,
        GetObjectHandles = 0x1007,
        GetObjectInfo = 0x1008,
        GetObject = 0x1009,
        DeleteObject = 0x100B,
        GetDevicePropValue = 0x1015,

        /// <summary>
        /// The PSm module's command; its first parameter is a <see cref="PSmCmd"/>.
        /// </summary>
        AKCMD = 0x9999
    }

    /// <summary>
    /// Commands of the on-camera PSm module: the first parameter of <see cref="PTPOpCode.AKCMD"/>.
    /// </summary>
    public enum PSmCmd
    {
        /// <summary>
        /// These numbers are passed as the first AKCMD parameter, so they must match what the
        /// module expects. Renumbering breaks the commands.
        /// </summary>
        GetLiveImage = 1,
        GetLiveImageSettings = 12,
        PTP_PSM_GetProp = 0x81,
        SetProp = 0x82,
        PTP_PSM_Shoot = 0x83,
        SetZoom = 0x84,
        PTP_PSM_GetVBat = 0x85,
        PTP_PSM_GetMode = 0x86,
        PTP_PSM_GetPSmVersion = 0x87,
        PTP_PSM_GetCamVersion = 0x88,
        PTP_PSM_GetZoom = 0x89,
        PTP_PSM_UpdateAEAF = 0x8A,
        PTP_PSM_EnableKbd = 0x8B,
        PTP_PSM_EnableLCD = 0x8C,
        PTP_PSM_GetCamLog = 0x8D,
        GetEvents = 0x95
    }

    /// <summary>
    /// Camera property cases used by the base camera (models may use their own numbers).
    /// </summary>
    public enum PSmPropType
    {
        /// <summary>
        /// Each value is the property's id number, so the members are in no numeric order. Change a
        /// value only to match the camera.
        /// </summary>
        FlashMode = 143,
        FocusingZone = 6,
        ImageQuality = 57,
        ISOSpeed = 149,
        MeteringType = 157,
        Resolution = 222,
        WhiteBalance = 272,
        RedEyeCorr = 220,
        RedEyeLamp = 217,
        ADJUSTMODE = 121,
        MANUALOUTPUT = 141
    }
}
