/*
 * Exposes 77 read-only static string properties, each of which fetches one localized text at the
 * moment it is read. Every getter follows the same two-step path. StringPool.ReadString turns a
 * fixed integer into a resource key. The ResourceManager from
 * ResourceManagerProvider.GetResourceManager then looks that key up for the class's
 * resourceCulture field. These members store nothing, so each result reflects whatever resource
 * manager and culture are in effect at that read. The integer arguments rise by 83 from one
 * property to the next, running from 6214 to 12522.
 */
namespace App.Resources {
    internal partial class LocalizedStrings {
        
        /// <summary>
        /// The CA1811 suppression only silences a static-analysis warning about members that have
        /// no callers. It has no run-time effect, so removing it changes build diagnostics alone.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString01 {
            // The getter takes no arguments and keeps no cache of its own, so every read repeats
            // both the key lookup and the resource lookup.
            get {
                // ResourceManager.GetString returns null when no resource matches the key, and it
                // uses the current UI culture when resourceCulture is null. A null key would make
                // it throw ArgumentNullException. Index 6214 is the first value in the 83-step
                // sequence.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6214), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString02 {
            get {
                // In LocalizedStringNN the index is 6214 + (NN − 1) × 83. Here that gives 6214 + 1
                // × 83 = 6297.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6297), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString03 {
            get {
                // C# evaluates the receiver before the arguments, so GetResourceManager runs
                // before ReadString(6380). A failure there stops the getter before any key is
                // read.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6380), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString04 {
            get {
                // 6463 is 6214 + 3 × 83, the fourth key in the sequence.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6463), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString05 {
            get {
                // Renaming this property leaves its resource unchanged, because the key comes from
                // pool index 6546 and not from the property name.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6546), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString06 {
            get {
                // 6629 = 6214 + 5 × 83. Exceptions thrown by ReadString or GetString are not
                // caught here and reach the caller.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6629), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString07 {
            get {
                // The seventh property reads index 6712, which is 6 × 83 past the start.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6712), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString08 {
            get {
                // Nothing here checks for null, so a missing resource for index 6795 reaches
                // callers as a null string.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6795), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString09 {
            get {
                // 6878 is 8 steps of 83 beyond 6214.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6878), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString10 {
            get {
                // Index 6961 = 6214 + 9 × 83. ResourceManager falls back through parent cultures
                // to neutral resources when the requested culture lacks this entry.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(6961), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString11 {
            get {
                // The eleventh getter uses 7044, which is 6214 + 830.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7044), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString12 {
            get {
                // 7127 keeps the 83 spacing, at 11 steps past the first key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7127), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString13 {
            get {
                // Both calls are static, so reading this property needs no instance of the class.
                // Its index is 7210, or 12 × 83 past 6214.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7210), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString14 {
            get {
                // 7293 = 6214 + 13 × 83. The culture argument is read fresh on each access, so
                // changing resourceCulture changes the next result.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7293), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString15 {
            get {
                // Index 7376 sits 14 steps of 83 into the sequence.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7376), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString16 {
            get {
                // 7459 is 6214 + 1245, the sixteenth key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7459), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString17 {
            get {
                // LocalizedString17 reads pool index 7542 = 6214 + 16 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7542), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString18 {
            get {
                // 7625 continues the sequence at its eighteenth value.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7625), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString19 {
            get {
                // 7708 = 6214 + 18 × 83. Swapping two indices silently swaps which texts the two
                // properties return, and nothing at compile time detects it.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7708), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString20 {
            get {
                // The twentieth key is read from index 7791.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7791), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString21 {
            get {
                // 7874 is 20 × 83 beyond 6214.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7874), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString22 {
            get {
                // Index 7957 = 6214 + 1743, so this is the twenty-second key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(7957), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString23 {
            get {
                // The culture argument, not the thread, decides the lookup here unless
                // resourceCulture is null. The key index is 8040.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8040), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString24 {
            get {
                // 8123 = 6214 + 23 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8123), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString25 {
            get {
                // LocalizedString25 maps to index 8206, twenty-four steps in.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8206), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString26 {
            get {
                // 8289 is 6214 + 2075, following the 83 spacing.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8289), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString27 {
            get {
                // Index 8372 = 6214 + 25 × 83 gives the twenty-sixth property's key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8372), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString28 {
            get {
                // 8455 holds the sequence's twenty-eighth position.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8455), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString29 {
            get {
                // The property is internal, so code outside this assembly cannot read it unless
                // InternalsVisibleTo grants access. Its index is 8538.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8538), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString30 {
            get {
                // 8621 = 6214 + 29 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8621), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString31 {
            get {
                // Index 8704 is 2490 past the first key, or 30 steps.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8704), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString32 {
            get {
                // 8787 continues the pattern at the thirty-second property.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8787), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString33 {
            get {
                // 8870 = 6214 + 32 × 83. A null return from this getter means no matching resource
                // was found.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8870), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString34 {
            get {
                // The thirty-fourth key is read from index 8953.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(8953), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString35 {
            get {
                // 9036 is 6214 + 34 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9036), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString36 {
            get {
                // Index 9119 = 6214 + 2905, the thirty-sixth value.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9119), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString37 {
            get {
                // 9202 sits 36 steps of 83 into the sequence.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9202), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString38 {
            get {
                // LocalizedString38 uses 9285 = 6214 + 37 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9285), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString39 {
            get {
                // Index 9368 is the thirty-ninth key, 3154 past the start.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9368), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString40 {
            get {
                // 9451 = 6214 + 39 × 83. Each read calls GetResourceManager again rather than
                // holding a reference.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9451), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString41 {
            get {
                // 9534 continues the 83-step run at position forty-one.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9534), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString42 {
            get {
                // Index 9617 is 41 × 83 beyond 6214.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9617), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString43 {
            get {
                // 9700 = 6214 + 3486, the forty-third key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9700), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString44 {
            get {
                // The forty-fourth getter reads index 9783.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9783), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString45 {
            get {
                // 9866 = 6214 + 44 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9866), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString46 {
            get {
                // 9949 is 45 steps of 83 past the first index.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(9949), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString47 {
            get {
                // Index 10032 = 6214 + 3818, the first value above ten thousand.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10032), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString48 {
            get {
                // 10115 is 6214 + 47 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10115), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString49 {
            get {
                // LocalizedString49 maps to 10198, forty-eight steps in.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10198), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString50 {
            get {
                // 10281 = 6214 + 4067, the fiftieth key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10281), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString51 {
            get {
                // Index 10364 continues the spacing at 50 × 83 past the start.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10364), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString52 {
            get {
                // 10447 = 6214 + 51 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10447), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString53 {
            get {
                // The fifty-third property uses index 10530.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10530), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString54 {
            get {
                // 10613 is 53 steps of 83 past 6214.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10613), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString55 {
            get {
                // 10696 = 6214 + 4482. An exception from ReadString here would surface on every
                // read of this property.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10696), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString56 {
            get {
                // Index 10779 is the fifty-sixth key in the sequence.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10779), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString57 {
            get {
                // 10862 = 6214 + 56 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10862), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString58 {
            get {
                // 10945 sits 4731 past the first index.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(10945), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString59 {
            get {
                // LocalizedString59 reads 11028, fifty-eight steps in.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11028), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString60 {
            get {
                // 11111 = 6214 + 59 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11111), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString61 {
            get {
                // Index 11194 is the sixty-first value of the run.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11194), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString62 {
            get {
                // 11277 = 6214 + 5063.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11277), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString63 {
            get {
                // The sixty-third getter uses 11360, which is 62 × 83 beyond the start.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11360), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString64 {
            get {
                // 11443 is 6214 + 63 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11443), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString65 {
            get {
                // Index 11526 = 6214 + 5312, the sixty-fifth key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11526), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString66 {
            get {
                // 11609 continues at 65 steps of 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11609), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString67 {
            get {
                // 11692 = 6214 + 66 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11692), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString68 {
            get {
                // LocalizedString68 maps to index 11775.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11775), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString69 {
            get {
                // 11858 is 6214 + 5644, sixty-eight steps in.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11858), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString70 {
            get {
                // Index 11941 = 6214 + 69 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(11941), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString71 {
            get {
                // 12024 is the seventy-first key, 5810 past the start.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(12024), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString72 {
            get {
                // 12107 = 6214 + 71 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(12107), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString73 {
            get {
                // Index 12190 sits 72 steps into the sequence.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(12190), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString74 {
            get {
                // 12273 = 6214 + 6059, the seventy-fourth key.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(12273), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString75 {
            get {
                // 12356 is 74 × 83 beyond 6214.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(12356), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString76 {
            get {
                // LocalizedString76 reads 12439 = 6214 + 75 × 83.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(12439), resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static string LocalizedString77 {
            get {
                // The last property uses the highest index, 12522, which is 6214 + 76 × 83 and
                // closes the 77-entry run.
                return ResourceManagerProvider.GetResourceManager().GetString(StringPool.ReadString(12522), resourceCulture);
            }
        }
    }
}
