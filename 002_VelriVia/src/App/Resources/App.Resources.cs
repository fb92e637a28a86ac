/*
 * Exposes seventy-seven read-only static string properties, each fetching one localized text when
 * it is read. Every getter takes the same path: it asks ResourceManagerProvider for a resource
 * manager, gets a lookup key from StringPool.ReadString using a fixed integer, and passes that key
 * with the class's resourceCulture field to GetString. Nothing is cached in these properties, so
 * each read repeats all three calls and reflects the provider and resourceCulture as they are at
 * that moment. The getters share no state besides resourceCulture and differ only in the integer
 * they pass.
 */
namespace App.Resources
{
    internal partial class LocalizedStrings
    {
        
        /// <summary>
        /// Static property with a getter and no setter; being internal, it is visible only inside
        /// its own assembly. Callers read it like a field, but each access runs the full lookup
        /// below, so code that reads it repeatedly in a loop repeats the work each time instead of
        /// reusing a stored string.
        /// </summary>
        internal static string ResourceText01 {
            get {
                // C# evaluates the receiver before the arguments, so GetResourceManager runs
                // first, then StringPool.ReadString(18996), then GetString. No try/catch surrounds
                // the chain, so an exception from any of the three calls reaches the caller
                // unchanged. Whatever GetString returns, null included, is handed back as is with
                // no fallback text.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(18996), resourceCulture);
            }
        }
        
        /// <summary>
        /// The integer argument is the only difference between getters. Here it is 19079, which is
        /// 18996 plus 83; each following property adds another 83, so ResourceText n passes 18996 +
        /// (n − 1) × 83.
        /// </summary>
        internal static string ResourceText02 {
            get {
                // resourceCulture is read at the moment of the call rather than captured once, so
                // assigning a new value to that field changes what every later read of these
                // properties returns, with no reset step needed.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19079), resourceCulture);
            }
        }
        
        internal static string ResourceText03 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19162), resourceCulture);
            }
        }
        
        internal static string ResourceText04 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19245), resourceCulture);
            }
        }
        
        internal static string ResourceText05 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19328), resourceCulture);
            }
        }
        
        internal static string ResourceText06 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19411), resourceCulture);
            }
        }
        
        internal static string ResourceText07 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19494), resourceCulture);
            }
        }
        
        internal static string ResourceText08 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19577), resourceCulture);
            }
        }
        
        internal static string ResourceText09 {
            get {
                // Worked case of the spacing: ResourceText09 passes 18996 + 8 × 83 = 19660, and
                // ResourceText10 below passes 19743, exactly 83 more.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19660), resourceCulture);
            }
        }
        
        internal static string ResourceText10 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19743), resourceCulture);
            }
        }
        
        internal static string ResourceText11 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19826), resourceCulture);
            }
        }
        
        internal static string ResourceText12 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19909), resourceCulture);
            }
        }
        
        internal static string ResourceText13 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(19992), resourceCulture);
            }
        }
        
        internal static string ResourceText14 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20075), resourceCulture);
            }
        }
        
        internal static string ResourceText15 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20158), resourceCulture);
            }
        }
        
        internal static string ResourceText16 {
            get {
                // 20241 here is 18996 + 15 × 83. Since the integers form a steady progression, no
                // two getters in this class pass the same value, so no two of them look up the
                // same key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20241), resourceCulture);
            }
        }
        
        internal static string ResourceText17 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20324), resourceCulture);
            }
        }
        
        internal static string ResourceText18 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20407), resourceCulture);
            }
        }
        
        internal static string ResourceText19 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20490), resourceCulture);
            }
        }
        
        internal static string ResourceText20 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20573), resourceCulture);
            }
        }
        
        internal static string ResourceText21 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20656), resourceCulture);
            }
        }
        
        internal static string ResourceText22 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20739), resourceCulture);
            }
        }
        
        internal static string ResourceText23 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20822), resourceCulture);
            }
        }
        
        internal static string ResourceText24 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20905), resourceCulture);
            }
        }
        
        internal static string ResourceText25 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(20988), resourceCulture);
            }
        }
        
        internal static string ResourceText26 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21071), resourceCulture);
            }
        }
        
        internal static string ResourceText27 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21154), resourceCulture);
            }
        }
        
        internal static string ResourceText28 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21237), resourceCulture);
            }
        }
        
        internal static string ResourceText29 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21320), resourceCulture);
            }
        }
        
        internal static string ResourceText30 {
            get {
                // The property name and the integer are independent: moving or renaming this
                // getter keeps 21403 (18996 + 29 × 83) and so keeps the same lookup; only changing
                // the integer changes which key is requested.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21403), resourceCulture);
            }
        }
        
        internal static string ResourceText31 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21486), resourceCulture);
            }
        }
        
        internal static string ResourceText32 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21569), resourceCulture);
            }
        }
        
        internal static string ResourceText33 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21652), resourceCulture);
            }
        }
        
        internal static string ResourceText34 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21735), resourceCulture);
            }
        }
        
        internal static string ResourceText35 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21818), resourceCulture);
            }
        }
        
        internal static string ResourceText36 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21901), resourceCulture);
            }
        }
        
        internal static string ResourceText37 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(21984), resourceCulture);
            }
        }
        
        internal static string ResourceText38 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22067), resourceCulture);
            }
        }
        
        internal static string ResourceText39 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22150), resourceCulture);
            }
        }
        
        internal static string ResourceText40 {
            get {
                // GetResourceManager is called afresh on every read of this property; nothing in
                // the getter holds on to the returned object, so any reuse of the manager depends
                // on the provider. The key argument is 22233, that is 18996 + 39 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22233), resourceCulture);
            }
        }
        
        internal static string ResourceText41 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22316), resourceCulture);
            }
        }
        
        internal static string ResourceText42 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22399), resourceCulture);
            }
        }
        
        internal static string ResourceText43 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22482), resourceCulture);
            }
        }
        
        internal static string ResourceText44 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22565), resourceCulture);
            }
        }
        
        internal static string ResourceText45 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22648), resourceCulture);
            }
        }
        
        internal static string ResourceText46 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22731), resourceCulture);
            }
        }
        
        internal static string ResourceText47 {
            get {
                // 22814 equals 18996 + 46 × 83. As with every getter here, the returned string is
                // whatever the manager finds for the key under resourceCulture, so an absent entry
                // surfaces at the caller, not inside this property.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22814), resourceCulture);
            }
        }
        
        internal static string ResourceText48 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22897), resourceCulture);
            }
        }
        
        internal static string ResourceText49 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(22980), resourceCulture);
            }
        }
        
        internal static string ResourceText50 {
            get {
                // The getter keeps no state of its own, so concurrent reads from several threads
                // share only what the provider, StringPool and resourceCulture share; nothing here
                // takes a lock. The argument 23063 is 18996 + 49 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23063), resourceCulture);
            }
        }
        
        internal static string ResourceText51 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23146), resourceCulture);
            }
        }
        
        internal static string ResourceText52 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23229), resourceCulture);
            }
        }
        
        internal static string ResourceText53 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23312), resourceCulture);
            }
        }
        
        internal static string ResourceText54 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23395), resourceCulture);
            }
        }
        
        internal static string ResourceText55 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23478), resourceCulture);
            }
        }
        
        internal static string ResourceText56 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23561), resourceCulture);
            }
        }
        
        internal static string ResourceText57 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23644), resourceCulture);
            }
        }
        
        internal static string ResourceText58 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23727), resourceCulture);
            }
        }
        
        internal static string ResourceText59 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23810), resourceCulture);
            }
        }
        
        internal static string ResourceText60 {
            get {
                // Returned text goes straight to the caller with no trimming or formatting, so
                // placeholders or empty values in the resource must be handled where the property
                // is used. The argument 23893 is 18996 + 59 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23893), resourceCulture);
            }
        }
        
        internal static string ResourceText61 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(23976), resourceCulture);
            }
        }
        
        internal static string ResourceText62 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24059), resourceCulture);
            }
        }
        
        internal static string ResourceText63 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24142), resourceCulture);
            }
        }
        
        internal static string ResourceText64 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24225), resourceCulture);
            }
        }
        
        internal static string ResourceText65 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24308), resourceCulture);
            }
        }
        
        internal static string ResourceText66 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24391), resourceCulture);
            }
        }
        
        internal static string ResourceText67 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24474), resourceCulture);
            }
        }
        
        internal static string ResourceText68 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24557), resourceCulture);
            }
        }
        
        internal static string ResourceText69 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24640), resourceCulture);
            }
        }
        
        internal static string ResourceText70 {
            get {
                // 24723 is 18996 + 69 × 83. Reading this property has no side effects visible in
                // this class: it only reads resourceCulture and returns the result of the lookup.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24723), resourceCulture);
            }
        }
        
        internal static string ResourceText71 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24806), resourceCulture);
            }
        }
        
        internal static string ResourceText72 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24889), resourceCulture);
            }
        }
        
        internal static string ResourceText73 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(24972), resourceCulture);
            }
        }
        
        internal static string ResourceText74 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25055), resourceCulture);
            }
        }
        
        internal static string ResourceText75 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25138), resourceCulture);
            }
        }
        
        internal static string ResourceText76 {
            get {
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25221), resourceCulture);
            }
        }
        
        internal static string ResourceText77 {
            get {
                // Last of the seventy-seven getters, with the largest argument, 25304 = 18996 + 76
                // × 83; the values from 18996 up to this one are taken one per property, in steps
                // of 83, with no gaps or repeats.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(25304), resourceCulture);
            }
        }
    }
}
