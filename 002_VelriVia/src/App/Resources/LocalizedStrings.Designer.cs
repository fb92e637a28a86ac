#pragma warning disable 1591
namespace App.Resources { 
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class LocalizedStrings {
        
        internal static string LocalizedString012 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25387),resourceCulture);
            }
        }
        internal static string LocalizedString022 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25470),resourceCulture);
            }
        }
        internal static string LocalizedString032 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25553),resourceCulture);
            }
        }
        internal static string LocalizedString042 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25636),resourceCulture);
            }
        }
        internal static string LocalizedString052 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25719),resourceCulture);
            }
        }
        internal static string LocalizedString062 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25802),resourceCulture);
            }
        }
        internal static string LocalizedString072 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25885),resourceCulture);
            }
        }
        internal static string LocalizedString082 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25968),resourceCulture);
            }
        }
        internal static string LocalizedString092 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26051),resourceCulture);
            }
        }
        internal static string LocalizedString102 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26134),resourceCulture);
            }
        }
        internal static string LocalizedString112 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26217),resourceCulture);
            }
        }
        internal static string LocalizedString122 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26300),resourceCulture);
            }
        }
        internal static string LocalizedString132 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26383),resourceCulture);
            }
        }
        internal static string LocalizedString142 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26466),resourceCulture);
            }
        }
        internal static string LocalizedString152 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26549),resourceCulture);
            }
        }
        internal static string LocalizedString162 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26632),resourceCulture);
            }
        }
        internal static string LocalizedString172 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26715),resourceCulture);
            }
        }
        internal static string LocalizedString182 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26798),resourceCulture);
            }
        }
        internal static string LocalizedString192 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26881),resourceCulture);
            }
        }
        internal static string LocalizedString202 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(26964),resourceCulture);
            }
        }
        internal static string LocalizedString212 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27047),resourceCulture);
            }
        }
        internal static string LocalizedString222 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27130),resourceCulture);
            }
        }
        internal static string LocalizedString232 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27213),resourceCulture);
            }
        }
        internal static string LocalizedString242 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27296),resourceCulture);
            }
        }
        internal static string LocalizedString252 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27379),resourceCulture);
            }
        }
        internal static string LocalizedString262 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27462),resourceCulture);
            }
        }
        internal static string LocalizedString272 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27545),resourceCulture);
            }
        }
        internal static string LocalizedString282 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27628),resourceCulture);
            }
        }
        internal static string LocalizedString292 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27711),resourceCulture);
            }
        }
        internal static string LocalizedString302 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27794),resourceCulture);
            }
        }
        internal static string LocalizedString312 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27877),resourceCulture);
            }
        }
        internal static string LocalizedString322 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(27960),resourceCulture);
            }
        }
        internal static string LocalizedString332 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28043),resourceCulture);
            }
        }
        internal static string LocalizedString342 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28126),resourceCulture);
            }
        }
        internal static string LocalizedString352 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28209),resourceCulture);
            }
        }
        internal static string LocalizedString362 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28292),resourceCulture);
            }
        }
        internal static string LocalizedString372 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28375),resourceCulture);
            }
        }
        internal static string LocalizedString382 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28458),resourceCulture);
            }
        }
        internal static string LocalizedString392 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28541),resourceCulture);
            }
        }
        internal static string LocalizedString402 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28624),resourceCulture);
            }
        }
        internal static string LocalizedString412 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28707),resourceCulture);
            }
        }
        internal static string LocalizedString422 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28790),resourceCulture);
            }
        }
        internal static string LocalizedString432 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28873),resourceCulture);
            }
        }
        internal static string LocalizedString442 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(28956),resourceCulture);
            }
        }
        internal static string LocalizedString452 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29039),resourceCulture);
            }
        }
        internal static string LocalizedString462 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29122),resourceCulture);
            }
        }
        internal static string LocalizedString472 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29205),resourceCulture);
            }
        }
        internal static string LocalizedString482 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29288),resourceCulture);
            }
        }
        internal static string LocalizedString492 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29371),resourceCulture);
            }
        }
        internal static string LocalizedString502 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29454),resourceCulture);
            }
        }
        internal static string LocalizedString512 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29537),resourceCulture);
            }
        }
        internal static string LocalizedString522 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29620),resourceCulture);
            }
        }
        internal static string LocalizedString532 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29703),resourceCulture);
            }
        }
        internal static string LocalizedString542 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29786),resourceCulture);
            }
        }
        internal static string LocalizedString552 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29869),resourceCulture);
            }
        }
        internal static string LocalizedString562 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(29952),resourceCulture);
            }
        }
        internal static string LocalizedString572 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30035),resourceCulture);
            }
        }
        internal static string LocalizedString582 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30118),resourceCulture);
            }
        }
        internal static string LocalizedString592 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30201),resourceCulture);
            }
        }
        internal static string LocalizedString602 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30284),resourceCulture);
            }
        }
        internal static string LocalizedString612 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30367),resourceCulture);
            }
        }
        internal static string LocalizedString622 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30450),resourceCulture);
            }
        }
        internal static string LocalizedString632 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30533),resourceCulture);
            }
        }
        internal static string LocalizedString642 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30616),resourceCulture);
            }
        }
        internal static string LocalizedString652 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30699),resourceCulture);
            }
        }
        internal static string LocalizedString662 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30782),resourceCulture);
            }
        }
        internal static string LocalizedString672 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30865),resourceCulture);
            }
        }
        internal static string LocalizedString682 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(30948),resourceCulture);
            }
        }
        internal static string LocalizedString692 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31031),resourceCulture);
            }
        }
        internal static string LocalizedString702 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31114),resourceCulture);
            }
        }
        internal static string LocalizedString712 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31197),resourceCulture);
            }
        }
        internal static string LocalizedString722 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31280),resourceCulture);
            }
        }
        internal static string LocalizedString732 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31363),resourceCulture);
            }
        }
        internal static string LocalizedString742 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31446),resourceCulture);
            }
        }
        internal static string LocalizedString752 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31529),resourceCulture);
            }
        }
        internal static string LocalizedString762 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31612),resourceCulture);
            }
        }
        internal static string LocalizedString772 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(31695),resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
