/*
 * Exposes a fixed set of localized strings as static read-only properties. Each getter takes the
 * same two steps: StringPool.ReadString turns a number into a resource key, then
 * ResourceManagerProvider.GetResourceManager().GetString fetches the text for that key and the
 * class's resourceCulture. Nothing is cached, so every read repeats both calls and uses whatever
 * resourceCulture holds at that moment. The pool numbers follow one rule across all 77 properties:
 * for a property named LocalizedText followed by the digits NN and a final 2, the argument is
 * 38169 + 83 × (NN − 1).
 */
namespace App.Resources
{
    internal partial class LocalizedStrings
    {

        /// <summary>
        /// First entry of the run, NN = 01, so 38169 + 83 × 0 = 38169. Every later pool number in
        /// this class is counted from this base in steps of 83.
        /// </summary>
        internal static string LocalizedText012
        {
            // Getter only, with no backing field: the key and the text are fetched again on every
            // access, so two reads can return different text if resourceCulture changes between
            // them.
            get
            {
                // The key must come out of the pool before GetString can use it, which is why
                // ReadString sits inside the call. The resource manager is taken from the provider
                // on each call rather than held by this class.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38169), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 02, so 38169 + 83 × 1 = 38252, one step of 83 past LocalizedText012.
        /// </summary>
        internal static string LocalizedText022
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38252), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 03, so 38169 + 83 × 2 = 38335. Each name's leading digits and its pool number move
        /// in lockstep, so renaming a property without changing its argument breaks the rule shared
        /// by the rest.
        /// </summary>
        internal static string LocalizedText032
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38335), resourceCulture);
            }
        }

        internal static string LocalizedText042
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38418), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 05, so 38169 + 83 × 4 = 38501.
        /// </summary>
        internal static string LocalizedText052
        {
            get
            {
                // Whatever GetString yields for this key and culture is handed straight back. No
                // fallback text or null check is applied here, so callers see the lookup's result
                // exactly as returned.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38501), resourceCulture);
            }
        }

        internal static string LocalizedText062
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38584), resourceCulture);
            }
        }

        internal static string LocalizedText072
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38667), resourceCulture);
            }
        }

        internal static string LocalizedText082
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38750), resourceCulture);
            }
        }

        internal static string LocalizedText092
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38833), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 10, so 38169 + 83 × 9 = 38916. The step is a constant 83, so the gap between any
        /// two properties here is 83 times the difference of their NN digits: 102 and 012 differ by
        /// 9, and 38916 − 38169 = 747.
        /// </summary>
        internal static string LocalizedText102
        {
            get
            {
                // Like every getter in this class, this one depends on no other property, so the
                // properties can be read in any order and any number of times.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38916), resourceCulture);
            }
        }

        internal static string LocalizedText112
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(38999), resourceCulture);
            }
        }

        internal static string LocalizedText122
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39082), resourceCulture);
            }
        }

        internal static string LocalizedText132
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39165), resourceCulture);
            }
        }

        internal static string LocalizedText142
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39248), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 15, so 38169 + 83 × 14 = 39331.
        /// </summary>
        internal static string LocalizedText152
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39331), resourceCulture);
            }
        }

        internal static string LocalizedText162
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39414), resourceCulture);
            }
        }

        internal static string LocalizedText172
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39497), resourceCulture);
            }
        }

        internal static string LocalizedText182
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39580), resourceCulture);
            }
        }

        internal static string LocalizedText192
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39663), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 20, so 38169 + 83 × 19 = 39746.
        /// </summary>
        internal static string LocalizedText202
        {
            get
            {
                // The culture argument is read from the class's resourceCulture at call time, not
                // captured when the class loads, so a change to it affects the next read of this
                // and every other property.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39746), resourceCulture);
            }
        }

        internal static string LocalizedText212
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39829), resourceCulture);
            }
        }

        internal static string LocalizedText222
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39912), resourceCulture);
            }
        }

        internal static string LocalizedText232
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(39995), resourceCulture);
            }
        }

        internal static string LocalizedText242
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40078), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 25, so 38169 + 83 × 24 = 40161.
        /// </summary>
        internal static string LocalizedText252
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40161), resourceCulture);
            }
        }

        internal static string LocalizedText262
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40244), resourceCulture);
            }
        }

        internal static string LocalizedText272
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40327), resourceCulture);
            }
        }

        internal static string LocalizedText282
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40410), resourceCulture);
            }
        }

        internal static string LocalizedText292
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40493), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 30, so 38169 + 83 × 29 = 40576.
        /// </summary>
        internal static string LocalizedText302
        {
            get
            {
                // Any exception raised while reading the pool or looking up the resource is not
                // caught here and reaches the caller of this property unchanged.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40576), resourceCulture);
            }
        }

        internal static string LocalizedText312
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40659), resourceCulture);
            }
        }

        internal static string LocalizedText322
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40742), resourceCulture);
            }
        }

        internal static string LocalizedText332
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40825), resourceCulture);
            }
        }

        internal static string LocalizedText342
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40908), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 35, so 38169 + 83 × 34 = 40991.
        /// </summary>
        internal static string LocalizedText352
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(40991), resourceCulture);
            }
        }

        internal static string LocalizedText362
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41074), resourceCulture);
            }
        }

        internal static string LocalizedText372
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41157), resourceCulture);
            }
        }

        internal static string LocalizedText382
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41240), resourceCulture);
            }
        }

        internal static string LocalizedText392
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41323), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 40, so 38169 + 83 × 39 = 41406, the midpoint of the numbering rule's run of 77
        /// entries.
        /// </summary>
        internal static string LocalizedText402
        {
            get
            {
                // Same two-step lookup as every other getter. Only the pool number differs, and
                // that number alone decides which resource this property returns.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41406), resourceCulture);
            }
        }

        internal static string LocalizedText412
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41489), resourceCulture);
            }
        }

        internal static string LocalizedText422
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41572), resourceCulture);
            }
        }

        internal static string LocalizedText432
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41655), resourceCulture);
            }
        }

        internal static string LocalizedText442
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41738), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 45, so 38169 + 83 × 44 = 41821.
        /// </summary>
        internal static string LocalizedText452
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41821), resourceCulture);
            }
        }

        internal static string LocalizedText462
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41904), resourceCulture);
            }
        }

        internal static string LocalizedText472
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(41987), resourceCulture);
            }
        }

        internal static string LocalizedText482
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42070), resourceCulture);
            }
        }

        internal static string LocalizedText492
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42153), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 50, so 38169 + 83 × 49 = 42236.
        /// </summary>
        internal static string LocalizedText502
        {
            get
            {
                // Since nothing is stored between reads, callers that need the same text many
                // times in a loop pay for a pool read and a resource lookup on each access unless
                // they keep the value themselves.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42236), resourceCulture);
            }
        }

        internal static string LocalizedText512
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42319), resourceCulture);
            }
        }

        internal static string LocalizedText522
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42402), resourceCulture);
            }
        }

        internal static string LocalizedText532
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42485), resourceCulture);
            }
        }

        internal static string LocalizedText542
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42568), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 55, so 38169 + 83 × 54 = 42651.
        /// </summary>
        internal static string LocalizedText552
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42651), resourceCulture);
            }
        }

        internal static string LocalizedText562
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42734), resourceCulture);
            }
        }

        internal static string LocalizedText572
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42817), resourceCulture);
            }
        }

        internal static string LocalizedText582
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42900), resourceCulture);
            }
        }

        internal static string LocalizedText592
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(42983), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 60, so 38169 + 83 × 59 = 43066.
        /// </summary>
        internal static string LocalizedText602
        {
            get
            {
                // The argument here still fits the shared rule: (43066 − 38169) / 83 = 59, which
                // is NN − 1 for this name.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43066), resourceCulture);
            }
        }

        internal static string LocalizedText612
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43149), resourceCulture);
            }
        }

        internal static string LocalizedText622
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43232), resourceCulture);
            }
        }

        internal static string LocalizedText632
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43315), resourceCulture);
            }
        }

        internal static string LocalizedText642
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43398), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 65, so 38169 + 83 × 64 = 43481.
        /// </summary>
        internal static string LocalizedText652
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43481), resourceCulture);
            }
        }

        internal static string LocalizedText662
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43564), resourceCulture);
            }
        }

        internal static string LocalizedText672
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43647), resourceCulture);
            }
        }

        internal static string LocalizedText682
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43730), resourceCulture);
            }
        }

        internal static string LocalizedText692
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43813), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 70, so 38169 + 83 × 69 = 43896.
        /// </summary>
        internal static string LocalizedText702
        {
            get
            {
                // The result here, as everywhere in this class, is the plain string from
                // GetString. No formatting, trimming or placeholder filling is applied before it
                // is returned.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43896), resourceCulture);
            }
        }

        internal static string LocalizedText712
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(43979), resourceCulture);
            }
        }

        internal static string LocalizedText722
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(44062), resourceCulture);
            }
        }

        internal static string LocalizedText732
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(44145), resourceCulture);
            }
        }

        internal static string LocalizedText742
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(44228), resourceCulture);
            }
        }

        /// <summary>
        /// NN = 75, so 38169 + 83 × 74 = 44311.
        /// </summary>
        internal static string LocalizedText752
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(44311), resourceCulture);
            }
        }

        internal static string LocalizedText762
        {
            get
            {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(44394), resourceCulture);
            }
        }

        /// <summary>
        /// Last entry, NN = 77, so 38169 + 83 × 76 = 44477. The run spans 44477 − 38169 = 6308 = 83
        /// × 76, which confirms that every property in between keeps the same step with no gaps or
        /// repeats.
        /// </summary>
        internal static string LocalizedText772
        {
            get
            {
                // The final lookup follows the same pattern as the first: pool number to key, then
                // key and the current resourceCulture to text, with nothing kept between calls.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(44477), resourceCulture);
            }
        }
    }
}
