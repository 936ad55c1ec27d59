/*
 * Decides whether the running device is on a whitelist of test devices, and whether its model is
 * on a list of weak hardware. CompanyDevice first checks the ID from DeviceIdPlugin.GetDeviceId
 * against deviceIds. It then checks the upper-cased MAC address against allowedAddresses. The
 * first answer is stored in cached and cachedValue, so later calls never reach the plugin again.
 * AllowedId builds a display string on top of that stored answer. isLowEndDevice compares
 * DeviceProperties.DeviceModel with LowEndDevices, and AdsComponent relies on it to keep ads off
 * those models. All state is static and shared by every caller for the life of the process.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllowedDevices
{
    #region Constants
    private const int MIN_MEMORY_REQUIRED = 1200;
    private const int LOW_MEMORY_THRESHOLD = 128;
    #endregion

    #region Setup
    /// <summary>
    /// Read only through the Hack property; nothing in the class assigns it after its initializer,
    /// so Hack always reports true.
    /// </summary>
    private static bool hack_company_device = true;
    #endregion

    #region Variables

    /// <summary>
    /// Public and writable by anyone; SwitchDevice flips it, and because nothing here saves it,
    /// every process starts with false.
    /// </summary>
    public static bool TrackingAllowed = false;

    /// <summary>
    /// MAC addresses that CompanyDevice matches after upper-casing the device's own address. The
    /// match is an exact, case-sensitive string comparison, so an entry only hits when its letters
    /// and separators equal the plugin's output after ToUpper. An address listed twice gives the
    /// same result as listing it once, because the lookup is a plain Contains.
    /// </summary>
    public static readonly List<string> allowedAddresses = new List<string>()
    {
        #region Mac lista 1
        "1C:99:4C:46:27:1C",
        "00:23:76:94:6E:86",
        "5C:0A:5B:67:C2:F1",
        "6C:F3:73:13:C2:A5",
        "88:32:9B:E3:34:63",
        "98:D6:F7:62:B4:0C",
        "F0:A2:25:E2:26:88",
        "98:4B:4A:1C:8E:B2",

        "F0:6B:CA:B5:A9:81",
        "F0:E7:7E:BB:82:92",
        "10:68:3F:8A:3A:44",
        "10:BF:48:C9:F2:BB",
        "E0:CB:1D:5B:B8:4B",
        "78:E8:B6:41:28:EB",
        "E8:92:A4:F6:11:0D",
        "E0:CB:1D:1A:A2:6B",

        "24:5F:DF:C0:1D:68",
        "88:32:9B:F5:AA:2F",
        "84:7A:88:1C:64:9A",
        "E8:99:C4:6A:40:7B",
        "88:32:9B:F5:AA:2F",
        "90:18:7C:00:C4:79",
        "10:A5:D0:64:E4:D9",
        "40:B0:FA:68:4C:77",

        "FC:19:10:7D:29:43",
        "CC:3A:61:0E:3D:12",
        "24:5F:DF:C8:C5:AD",
        "C0:BD:D1:93:87:91",
        "F0:4F:7C:CE:B6:85",
        "C4:21:C8:69:4A:9F",
        "C0:BD:D1:7C:08:D9",
        "60:A4:4C:B7:34:CD",

        "00:BB:3A:3B:9E:9B",
        "38:AA:3C:77:D1:15",
        "10:AE:60:11:29:A3",
        "E4:F8:EF:36:6B:BB",
        "34:23:BA:64:6D:9C",
        "34:4D:F7:5E:2B:97",
        "F0:25:B7:26:9F:EE",
        "00:EE:BD:C3:5B:3D",

        "00:BB:3A:59:31:01",
        "D4:97:0B:51:26:10",
        "10:0E:2B:B1:F9:3C",
        "38:AA:3C:52:76:BF",
        "E4:58:E7:27:66:E4",
        "B4:CE:F6:81:7B:EF",
        "48:5A:3F:85:B5:2E",
        "A0:91:69:F0:9A:61",

        "FC:DB:B3:6A:91:A2",
        "F0:27:2D:2E:C0:36",
        "F0:27:2D:B0:CC:2F",
        "74:C2:46:72:AD:12",
        "90:B6:86:CD:2B:EE",
        "1C:99:4C:62:18:F8",
        "B4:CE:F6:08:34:49",
        "CC:3A:61:80:3E:8C",
        #endregion

        #region Mac lista 2
        "78:4B:87:D4:37:3C",
        "90:18:7C:EA:5F:C6",
        "C0:8D:D1:D8:5B:73",
        "C0:BD:D1:93:87:91",
        "E4:F8:EF:36:6B:BB",
        "78:4B:87:D4:37:3C",

        "3C:A1:0D:8E:B5:02",
        "A0:91:69:D1:10:E6",
        #endregion

        #region Mac lista 3
        "AE5877BDE913",
        "98FE94513DE8",
        "40B395AEF98D",
        "2C:54:CF:FE:37:3D",
        #endregion
    };

    public static readonly List<string> allowedIDFAs = new List<string>()
    {
        #region IDFA
	    "37A515AA-E3A7-41D2-8A4F-80CBF0833198",
        "9913B365-F1B6-41C7-9C00-EADEAF4B6DB7",
        "FB2CD42A-2D64-4255-8E08-F4B5690A0C3F",
        "D6717EF8-DD75-4E63-A7B1-2F25B525A811",
        "B51F93CB-365F-4F54-A3F9-5D7EEBBDCF2B",
        "D081B440-776C-4706-9483-DD7D225DA60B",
        "0A941AE9-B1A3-47B2-B01B-48CDC105F960",
        "ED0808D6-6BF4-4735-881A-421C1B380985",

        "72ED65AE-FADF-496D-AFEA-CE5BF9645643",
        "C5D2087A-8A1C-4B00-95B4-E7C4871FAAA7",
        "140CF2BB-6DAA-409E-97B2-1572A1228DA8",
        "DC634C02-B82D-4E1D-A1B9-BD0645F2EFC0",
        "92210678-9229-4B78-A46C-1668DBC8F00A",
        "4DF07ADF-0F8B-4646-99D0-E9FD28B622B7",
        "86DDED1E-534F-480E-A813-78E85FF8AC27",
        "71437F88-2BC9-443B-A903-B2127224DDB1",

        "1413B11E-C50E-4936-893B-16107F136DB7",
        "EA6C262F-182E-4D26-A192-55BD09DBA593",
        "172FD992-2FA2-4F95-9BDD-23C59DCEBFB8",
        "8129007F-8CE4-40BD-A4DD-646D7A101EAD",
        "DCE07F93-8E89-487F-A8A7-3E4009DF8551",
        "1B77A644-AA2C-4F1D-87B0-6C799A91AD7D",
        "E910C478-C6DF-478C-8A69-3204A555250C",
        "6AD9045B-67EB-4612-8074-606EA38CFC5E",

        "DF16AC4C-F1D6-41D4-8607-4258C84187B4",
        "F4665F82-0B54-4430-AB4B-B8CEACF5E0A7",
        "CAE5482D-907D-47C0-A7B4-F38E01C6F223",
        "ADD1ED01-355A-490B-8847-3C5C520AEDA0",
        "56F7C96A-6D5E-4CE0-B6A3-94FDCCD00D07",
        "FE0627A4-4320-418A-BE98-9D3C725C2118",
        "993A52E2-458A-4B3C-BCB1-D9BDB6C6CFEA",
        "2E6A518A-BB13-4E07-9EEF-00E0BF27005A",

        "AB894FB9-BD27-47EB-9A73-6159A04DA274",
        "CAE5482D-907D-47C0-A7B4-F38E01C6F223",
        "AC9EE3AC-B3B2-472E-A230-A341161D0A25",
        "ACE1D0E5-C3AB-4141-9631-D001F08D20E5",
        "EDB43397-8FD6-4E78-A454-05176DC8A06A",
        #endregion
    };

    /// <summary>
    /// Identifiers compared verbatim with DeviceIdPlugin.GetDeviceId in CompanyDevice, before the
    /// MAC check. This path does no case change, so an entry must match the plugin's output
    /// exactly, prefix included.
    /// </summary>
    private static List<string> deviceIds = new List<string>()
    {
        #region Android IDs
        //Android
        "an-dc8bf509fef6164f",
        "an-b383c82cb3db4f7",
        "an-9e89aea72657d896",
        "an-449369ad55c02c80",
        "an-343185cfa8c38d98",
        "an-c823e91cefcdc052",
        "an-e8a8276e211fd06e",
        "an-f6c4b5055a49754b",

        "an-561784681bfcae82",
        "an-a7d942958c8deb1b",
        "an-9a80020aa93d8573",
        "an-448ba2fcd2f1a49c",
        "an-f19f32440c6f59c0",
        "an-cba61fc7d1534ebc",
        "an-b8ae55809beff8a0",
        "an-f16192edcbcf446b",

        "an-2e0533641fb9f6c",
        "an-b4ddffb456fb7a02",
        "fb-10205457965427939",
        "fb-10205435992718635",
        "an-fadcf1bdcde89e6d",
        "an-4d6cf10c3202c55e",
        "an-9d0690e6ea9a26fa",
        "an-6deb065485ec7f18",

        "an-d8b78ac439943737",
        "an-4a73b7cbf2fc2ac2",
        "an-ab63e0d3eb7a57f3",
        "an-125f8c4298c08afd",
        "an-1db54299165cbd6b",
        "an-bbbece9e173e4b4",
        "an-73d734a08f5a854a",
        "an-996f301dc83c0b00",

        "an-51387dfbb1535817",
        "an-bfdc8dc29263ee3e",
        "an-6afa00144526e42a",
        "an-7e3769f2d956784a",
        "an-4a06fe96c0118a1",
        "an-359bc018ac2341e7",
        "an-645e498a865085d8",
        #endregion
    };

    private static List<string> allowedEmails = new List<string>()
    {
        #region Emails
        "tester01@mail.example",
        "tester02@mail.example",
        "tester03@mail.example",
        "tester04@mail.example",            
        "tester05@mail.example",
        "tester06@mail.example",            
        "tester07@mail.example",
        "tester08@mail.example",
        "tester09@mail.example",
        "tester10@mail.example",
	    "tester11@mail.example",
        "tester12@mail.example",
        "tester13@mail.example",
        "tester14@mail.example",
	    "tester15@mail.example",
	    "tester16@mail.example",
        #endregion
    };

    /// <summary>
    /// Memo for CompanyDevice. Once ReturnType sets cached, cachedValue is returned for the rest of
    /// the process. Edits to the lists, or a device ID that changes, only take effect after a
    /// restart.
    /// </summary>
    private static bool cached = false;
    private static bool cachedValue = false;

    /// <summary>
    /// Each entry must equal DeviceProperties.DeviceModel character for character, so spacing and
    /// the leading maker name are part of the key. Repeated entries change nothing, since
    /// isLowEndDevice only asks Contains.
    /// </summary>
    public static readonly List<string> LowEndDevices = new List<string>() {
        "samsung GT-P7510",
        "unknown MD-0697",
        "CnM CnM Touchpad 9.7",
        "unknown 1030TPC",
        "asus Transformer TF101",
        "HTC HTC6435LVW",
        "iPhone4,1",
        "iPhone5,1",
        "Acer A200",
        "TOSHIBA AT100",
        "Hewlett-Packard HP 7",
        "samsung GT-P7500",
        "Dell Venue 8 3830",
        "Motorola MZ505",
        "MID TBDC1093",
        "samsung GT-P7510",
        "unknown Lenco TAB-1014",
        "asus ME172V",
        "samsung GT-P7510",
        "Acer A200",
        "Dell Venue 8 3830",
        "Dell Venue 7 3730",
        "TOSHIBA AT100",
        "Acer A500",
        "TOSHIBA AT100",
        "unknown Stealth 9.7",
        "Quanta QTAQZ3",
        "TOSHIBA AT100",
        "motorola XT830C",
        "unknown PMP5197DULTRA",
        "TOSHIBA AT100",
        "Dell Venue 7 3730",
        "LENOVO K1",
        "Anydata G2",
        "samsung GT-P7510",
        "TOSHIBA AT100",
        "asus Transformer TF101",
        "Hisense M470BSA",
        "LGE LG-D722",
        "YIFANG NX008HD8G",
        "Motorola MZ505",
        "TOSHIBA AT100",
        "sanyo 40TL04",
        "quanta OP110",
        "Dell Venue 7 3730",
        "motorola XT626",
        "MID MID1002",
        "unknown M71",
        "SHARP SBM203SH",
        "motorola XT1025",
        "unknown QW TB-1217",
        "TOSHIBA AT100",
        "unknown MiTraveler",
        "samsung GT-P6210",
        "D.P.I,INC. TBDG773",
        "GIGABYTE Trio Stealth_10",
        "LGE VS985 4G",
        "unknown Woxter Tablet PC 76CXi",
        "unknown TB1082B",
        "samsung SM-T530",
        "unknown TB1082B",
        "samsung GT-P7510",
        "Sony Sony Tablet S",
        "unknown B7916H",
        "GIGABYTE Trio Stealth_10",
        "GW TPA60W",
        "Sony Sony Tablet S",
        "TOSHIBA AT100",
        "Polaroid PMID1000B",
        "samsung SGH-T859",
        "unknown AN7G3",
        "rockchip Tablet Planet II-v3",
        "FUJITSU F-01F",
        "samsung GT-P7500",
        "Sony Sony Tablet S",
        "PANTECH IM-A860K",
        "samsung SCH-I110",
        "HUAWEI Huawei-U8665",
        "unknown MID",
        "unknown PMID1000B_V2",
        "Velocity Micro T510a",
        "unknown MID1045",
        "MID Maxwell Lite",
        "Acer A500",
        "Sony Sony Tablet S",
        "Dell Venue 7 3730",
        "LENOVO K1",
        "samsung GT-I9100",
        "samsung GT-P7500",
        "MID MID1002",
        "MID D7d",
        "samsung SAMSUNG-SGH-I727",
        "LENOVO Lenovo K910L",
        "Acer A200",
        "unknown Dslide 971",
        "Hewlett-Packard HP 7",
        "Sony Ericsson SO-02C",
        "MID PMP3870C",
        "TOSHIBA AT100",
        "unknown A106",
        "unknown TPC7102",
        "ZTE Z995",
        "samsung SM-T530NU"
    };
    #endregion

    public static bool Hack { get { return hack_company_device; } }

    /// <summary>
    /// Each call inverts the flag, so two calls leave it as it was.
    /// </summary>
    public static void SwitchDevice()
    {
        TrackingAllowed = !TrackingAllowed;
    }

    public static void Init(List<string> allowedDeviceIds)
    { 
    }

    /// <summary>
    /// This method returns if the current device is allowed in the dev/test server.
    /// </summary>
    public static bool CompanyDevice()
    {
        // Only the first call touches the plugin; every later call returns the stored answer,
        // including a stored false.
        if (cached)
        {
            return cachedValue;
        }

        // The device-ID check runs first, and a hit returns without ever reading the MAC address.
        string androidId = DeviceIdPlugin.GetDeviceId();
        if (deviceIds.Contains(androidId))
            return ReturnType(true);

        // Upper-casing means lowercase hex digits from the plugin still match uppercase entries.
        // If the plugin returns null, ToUpper throws before anything is cached, so the next call
        // runs the whole lookup again.
        string macAddress = DeviceIdPlugin.GetMacAddress().ToUpper();
        if (allowedAddresses.Contains(macAddress))
            return ReturnType(true);

        // A miss on both lists is cached as well, so the device stays off the whitelist until
        // restart.
        return ReturnType(false);
    }

    /// <summary>
    /// Single exit for CompanyDevice: every return goes through here, so the cache is always filled
    /// at the same moment the answer is produced.
    /// </summary>
    private static bool ReturnType(bool value)
    {            
        cachedValue = value;
        cached = true;
        return cachedValue;
    }

    /// <summary>
    /// A whitelisted device always shows its MAC address here, even when the match came from the
    /// device-ID list.
    /// </summary>
    public static string AllowedId
    {
        get
        {
            if (CompanyDevice())
            {
                // Calls the plugin again on every read; only the yes/no decision is cached, not
                // the address.
                return string.Format("AllowedId: mac {0}", DeviceIdPlugin.GetMacAddress().ToUpper());
            }

            return "AllowedId: None";
        }
    }

    /// <summary>
    /// Not cached: it reads the model on every call, and a model missing from the list, including
    /// null, returns false.
    /// </summary>
    public static bool isLowEndDevice()
    {
        return LowEndDevices.Contains(DeviceProperties.DeviceModel);
    }

    public static bool isRunningOutOfMemory()
    {
        return false;
    }
}
