/*
 * Builds, once, a shared list that pairs each key string with a single character. The static
 * constructor fills it through a two-argument Add on IList<IIcon>. That call can only bind to an
 * extension method, since IList<T>.Add takes one item. FlatIconWebfontIconsModule hands this same
 * list, with a font file name, to its IconModule base. Entries keep insertion order, so the list
 * holds two separate alphabetical runs: the first ends at flaticon-violoncello and the second
 * starts again at flaticon-a.
 */
using System.Collections.Generic;

namespace Fonts.Plugin
{
    /// <summary>
    /// Holds no instance state; everything lives in the static Icons list, which is complete before
    /// any code can read it.
    /// </summary>
    public static class FlatIconWebfontIconsCollection
    {
        /// <summary>
        /// Get-only, so the reference cannot change after the static constructor, but the List
        /// behind it stays mutable: an Add or Remove by any caller changes the icons seen by every
        /// other reader, including the module that received it.
        /// </summary>
        public static IList<IIcon> Icons { get; }

        /// <summary>
        /// The runtime runs this once, before the first access to Icons, and makes other threads
        /// wait until it finishes. If any call in it throws, the exception surfaces as
        /// TypeInitializationException and every later use of the class throws again, so one
        /// failing entry disables the whole collection.
        /// </summary>
        static FlatIconWebfontIconsCollection()
        {
            // Must come before the first Add, because the property starts as null and every Add
            // call below goes through it.
            Icons = new List<IIcon>();
            Icons.Add("flaticon-acoustic-guitar", '\ue928');
            // Code points are not in key order: flaticon-africa at U+E9D3 directly follows U+E928,
            // so nothing may assume the character rises with the position in the list.
            Icons.Add("flaticon-africa", '\ue9d3');
            Icons.Add("flaticon-bagpipes", '\ue924');
            Icons.Add("flaticon-ball-of-wool", '\ue906');
            Icons.Add("flaticon-bass-guitar", '\ue92d');
            Icons.Add("flaticon-bassoon", '\ue925');
            Icons.Add("flaticon-bridge-cards", '\ue9d4');
            Icons.Add("flaticon-card-symbols", '\ue90b');
            Icons.Add("flaticon-casino-chip", '\ue90c');
            Icons.Add("flaticon-chef-hat", '\ue904');
            Icons.Add("flaticon-china", '\ue92b');
            Icons.Add("flaticon-circus", '\ue902');
            Icons.Add("flaticon-dancing", '\ue90e');
            Icons.Add("flaticon-drum", '\ue923');
            // Numeric suffixes make distinct keys: flaticon-drum is U+E923 and flaticon-drum-1 is
            // U+E920, and a caller must use the exact string to reach either character.
            Icons.Add("flaticon-drum-1", '\ue920');
            Icons.Add("flaticon-drum-set", '\ue91a');
            Icons.Add("flaticon-duet", '\ue9d5');
            Icons.Add("flaticon-family-connection", '\ue9d6');
            Icons.Add("flaticon-fit", '\ue9d7');
            Icons.Add("flaticon-flute", '\ue9d8');
            Icons.Add("flaticon-flute-1", '\ue92c');
            Icons.Add("flaticon-flute-2", '\ue918');
            Icons.Add("flaticon-french-horn", '\ue91d');
            // U+E900, the lowest value in the list, sits in the middle of the first run because
            // entries follow key order, not code point order.
            Icons.Add("flaticon-gamepad-controller", '\ue900');
            Icons.Add("flaticon-guitar-black-shape", '\ue916');
            Icons.Add("flaticon-harp", '\ue911');
            Icons.Add("flaticon-horse-black-head-silhouette-of-a-chess-piece", '\ue9d9');
            Icons.Add("flaticon-juggler", '\ue903');
            Icons.Add("flaticon-landscape-stamp", '\ue9da');
            Icons.Add("flaticon-lego-logotype", '\ue901');
            Icons.Add("flaticon-mandolin-key", '\ue912');
            Icons.Add("flaticon-maracas-couple-of-musical-instrument-of-mexico", '\ue913');
            Icons.Add("flaticon-microphone", '\ue9db');
            Icons.Add("flaticon-music", '\ue929');
            Icons.Add("flaticon-music-player", '\ue9dc');
            Icons.Add("flaticon-musical-instrument", '\ue91b');
            Icons.Add("flaticon-needle-with-thread-to-sew-clothes", '\ue907');
            Icons.Add("flaticon-oboe", '\ue9dd');
            Icons.Add("flaticon-oboe-1", '\ue926');
            Icons.Add("flaticon-open-book", '\ue909');
            Icons.Add("flaticon-origami-crane", '\ue905');
            Icons.Add("flaticon-paint-and-brush", '\ue90a');
            Icons.Add("flaticon-percussion", '\ue919');
            Icons.Add("flaticon-percussion-drum", '\ue910');
            Icons.Add("flaticon-piano", '\ue921');
            Icons.Add("flaticon-saxophone", '\ue927');
            Icons.Add("flaticon-scrabble-rounded-checkered-square", '\ue9de');
            Icons.Add("flaticon-sculpture-bust", '\ue908');
            Icons.Add("flaticon-synthesizer", '\ue914');
            Icons.Add("flaticon-tambourine", '\ue915');
            Icons.Add("flaticon-theatre-masks", '\ue90d');
            Icons.Add("flaticon-transverse-flute", '\ue917');
            Icons.Add("flaticon-triangle", '\ue92a');
            Icons.Add("flaticon-trombone", '\ue91e');
            Icons.Add("flaticon-trumpet", '\ue91c');
            // flaticon-trumpet1 has no hyphen before its digit, unlike flaticon-flute-1. It is a
            // separate key from flaticon-trumpet (U+E91C) and carries its own character, U+E9DF.
            Icons.Add("flaticon-trumpet1", '\ue9df');
            Icons.Add("flaticon-tuba", '\ue91f');
            Icons.Add("flaticon-violin-and-bow", '\ue90f');
            // Last entry of the first alphabetical run. The list is never re-sorted, so the next
            // Add places flaticon-a after flaticon-violoncello.
            Icons.Add("flaticon-violoncello", '\ue922');
            // Starts the second alphabetical run. Single-letter keys such as flaticon-a,
            // flaticon-d and flaticon-f are ordinary entries with the same prefix and sit wherever
            // their spelling sorts within this run.
            Icons.Add("flaticon-a", '\ue9e0');
            Icons.Add("flaticon-acrobatics-acrobats-group-silhouette", '\ue967');
            Icons.Add("flaticon-aikido", '\ue951');
            Icons.Add("flaticon-american-football-helmet-side-view-black-silhouette", '\ue968');
            Icons.Add("flaticon-aqua-gym", '\ue940');
            Icons.Add("flaticon-arrow-shoot-on-target-center", '\ue969');
            Icons.Add("flaticon-artistic-gymnast-posture-with-ribbon", '\ue96a');
            Icons.Add("flaticon-artistic-gymnast-silhouette", '\ue96b');
            Icons.Add("flaticon-athlete", '\ue96c');
            Icons.Add("flaticon-athlete-jumping-silhouette", '\ue96d');
            Icons.Add("flaticon-australian-boomerang", '\ue930');
            Icons.Add("flaticon-badminton-ball", '\ue96e');
            Icons.Add("flaticon-baseball-ball", '\ue96f');
            Icons.Add("flaticon-basketball-frontal-basket", '\ue970');
            Icons.Add("flaticon-beach-soccer-player-running-with-the-ball-on-the-sand", '\ue943');
            // Differs from the key above only by the trailing 1, giving U+E971 instead of U+E943;
            // both stay in the list as separate icons.
            Icons.Add("flaticon-beach-soccer-player-running-with-the-ball-on-the-sand1", '\ue971');
            Icons.Add("flaticon-bmx", '\ue958');
            Icons.Add("flaticon-boat-on-water", '\ue972');
            Icons.Add("flaticon-bobsleigh-olympic-sport", '\ue973');
            Icons.Add("flaticon-bowling-ball", '\ue974');
            Icons.Add("flaticon-bowling-bowls-silhouette", '\ue975');
            Icons.Add("flaticon-box-gloves", '\ue976');
            Icons.Add("flaticon-boxing-boxer-short", '\ue977');
            Icons.Add("flaticon-canoe", '\ue95f');
            Icons.Add("flaticon-canoe-1", '\ue95b');
            Icons.Add("flaticon-capoeira-brazil-dancers-silhouette", '\ue94f');
            Icons.Add("flaticon-climbing", '\ue978');
            Icons.Add("flaticon-climbing-equipment", '\ue979');
            Icons.Add("flaticon-criquet-ball", '\ue97a');
            Icons.Add("flaticon-cyclist", '\ue957');
            Icons.Add("flaticon-d", '\ue9e1');
            Icons.Add("flaticon-dart-board", '\ue92f');
            Icons.Add("flaticon-dive", '\ue95a');
            Icons.Add("flaticon-diver-silhouette", '\ue97b');
            Icons.Add("flaticon-dove-races", '\ue97c');
            Icons.Add("flaticon-dumbbell", '\ue97d');
            Icons.Add("flaticon-dumbbell-heath", '\ue9e2');
            Icons.Add("flaticon-equestrian-competition", '\ue97e');
            Icons.Add("flaticon-equestrian-race", '\ue97f');
            Icons.Add("flaticon-exercise", '\ue980');
            Icons.Add("flaticon-extreme-skydiving", '\ue981');
            Icons.Add("flaticon-extreme-snowboard-silhouette", '\ue982');
            Icons.Add("flaticon-extreme-sport-acrobats-couple", '\ue9e3');
            Icons.Add("flaticon-f", '\ue9e4');
            Icons.Add("flaticon-fencing", '\ue934');
            Icons.Add("flaticon-fighter-mask", '\ue983');
            Icons.Add("flaticon-fish-hanging", '\ue984');
            Icons.Add("flaticon-flying-hang-glider", '\ue94b');
            Icons.Add("flaticon-frisbee", '\ue932');
            Icons.Add("flaticon-golf-player", '\ue985');
            Icons.Add("flaticon-h", '\ue9e5');
            Icons.Add("flaticon-handball", '\ue935');
            Icons.Add("flaticon-head-cover-for-waterpolo", '\ue986');
            Icons.Add("flaticon-helicopter", '\ue949');
            Icons.Add("flaticon-helmet", '\ue93f');
            Icons.Add("flaticon-hiking", '\ue94e');
            Icons.Add("flaticon-hockey-player-silhouette", '\ue987');
            Icons.Add("flaticon-hot-air-balloon", '\ue948');
            Icons.Add("flaticon-hunting-arm-silhouette", '\ue988');
            Icons.Add("flaticon-hunting-with-arm", '\ue989');
            Icons.Add("flaticon-ice-hockey-player", '\ue98a');
            Icons.Add("flaticon-ice-skate", '\ue939');
            Icons.Add("flaticon-ice-skating-silhouette", '\ue98b');
            Icons.Add("flaticon-ice-skating-silhouette-1", '\ue98c');
            Icons.Add("flaticon-inclined-bodyboard", '\ue95d');
            Icons.Add("flaticon-individual-pentatlon-male-silhouette", '\ue98d');
            Icons.Add("flaticon-japanese-nunchaku", '\ue952');
            Icons.Add("flaticon-jet-boating-on-water", '\ue98e');
            Icons.Add("flaticon-jumping-silhouette", '\ue98f');
            Icons.Add("flaticon-jumping-silhouette-1", '\ue990');
            Icons.Add("flaticon-jumping-silhouette-2", '\ue991');
            Icons.Add("flaticon-kayak", '\ue960');
            Icons.Add("flaticon-kendo", '\ue956');
            Icons.Add("flaticon-kite", '\ue94c');
            Icons.Add("flaticon-kitesurf", '\ue992');
            Icons.Add("flaticon-kitesurfing", '\ue993');
            Icons.Add("flaticon-kung-fu-kick", '\ue954');
            Icons.Add("flaticon-lacrosse-racquets-couple", '\ue994');
            Icons.Add("flaticon-ladder", '\ue93e');
            Icons.Add("flaticon-light-saber", '\ue933');
            Icons.Add("flaticon-m", '\ue9e6');
            Icons.Add("flaticon-man-practicing-martial-arts", '\ue950');
            Icons.Add("flaticon-martial-arts-clothes", '\ue995');
            Icons.Add("flaticon-martial-arts-couple-fight", '\ue996');
            Icons.Add("flaticon-meditation", '\ue997');
            Icons.Add("flaticon-motorcycle-black-side-view-silhouette", '\ue998');
            Icons.Add("flaticon-motorcycle-sportive-silhouette", '\ue999');
            Icons.Add("flaticon-motorcyclist-helmet-side-view", '\ue99a');
            Icons.Add("flaticon-motoring", '\ue99b');
            Icons.Add("flaticon-mountain-cycling", '\ue99c');
            Icons.Add("flaticon-mountain-cycling-cyclist-silhouette", '\ue99d');
            Icons.Add("flaticon-mountain-shoe-boot", '\ue99e');
            Icons.Add("flaticon-olympic-biathlon-sport-silhouette", '\ue99f');
            Icons.Add("flaticon-olympic-biatlon", '\ue9a0');
            Icons.Add("flaticon-olympic-curling-sport-equipment", '\ue9a1');
            Icons.Add("flaticon-olympic-luge-silhouette-from-top-view", '\ue9a2');
            Icons.Add("flaticon-olympic-skeleton-silhouette", '\ue9a3');
            Icons.Add("flaticon-olympic-sport-skeleton-silhouette", '\ue9a4');
            Icons.Add("flaticon-paddle", '\ue95c');
            Icons.Add("flaticon-paintball-gun", '\ue962');
            Icons.Add("flaticon-paragliding", '\ue94a');
            Icons.Add("flaticon-paralympic", '\ue9e7');
            Icons.Add("flaticon-paralympic-alpine-skiing-silhouette", '\ue9a5');
            Icons.Add("flaticon-paralympic-fencing", '\ue9a6');
            Icons.Add("flaticon-paralympic-games-runner", '\ue9a7');
            Icons.Add("flaticon-paralympic-judo-1", '\ue9a8');
            Icons.Add("flaticon-paralympic-rowing-silhouette", '\ue9a9');
            Icons.Add("flaticon-paralympic-sailing-boat", '\ue9aa');
            // U+E9AB and U+E9AC belong to the paralympics-cycling keys further down, which is why
            // the code points jump here from U+E9AA to U+E9AD.
            Icons.Add("flaticon-paralympic-shooting-silhouette", '\ue9ad');
            Icons.Add("flaticon-paralympic-swimming-symbol", '\ue9ae');
            Icons.Add("flaticon-paralympic-table-tennis-silhouette", '\ue9af');
            Icons.Add("flaticon-paralympic-tennis-player", '\ue9b0');
            Icons.Add("flaticon-paralympic-tennis-practice-by-a-person-on-wheel-chair", '\ue9b1');
            Icons.Add("flaticon-paralympic-weightlifting", '\ue9b2');
            Icons.Add("flaticon-paralympic-weightlifting-lying-silhouette", '\ue9b3');
            // Comes after the paralympic- keys because, in plain character order, '-' (0x2D) sorts
            // before 's'. The run follows string order rather than grouping by topic.
            Icons.Add("flaticon-paralympics-cycling-1", '\ue9ab');
            Icons.Add("flaticon-paralympics-cycling-cyclist", '\ue9ac');
            Icons.Add("flaticon-parkour-extreme-sport-silhouette", '\ue9b4');
            Icons.Add("flaticon-parkour-sport-silhouette", '\ue9b5');
            Icons.Add("flaticon-pedestrian-walking", '\ue94d');
            Icons.Add("flaticon-person-swimming", '\ue9b6');
            Icons.Add("flaticon-petanque", '\ue93a');
            Icons.Add("flaticon-ping-pong-silhouettes", '\ue9b7');
            Icons.Add("flaticon-polo-silhouette", '\ue9b8');
            Icons.Add("flaticon-pool-eight-ball", '\ue92e');
            Icons.Add("flaticon-racing", '\ue944');
            Icons.Add("flaticon-racing-flag", '\ue9e8');
            Icons.Add("flaticon-racquetball-racquet", '\ue9b9');
            Icons.Add("flaticon-rafting", '\ue961');
            Icons.Add("flaticon-rodeo", '\ue9ba');
            Icons.Add("flaticon-roller", '\ue93b');
            Icons.Add("flaticon-roller-skate", '\ue93c');
            Icons.Add("flaticon-rugby-ball", '\ue965');
            Icons.Add("flaticon-s", '\ue9e9');
            Icons.Add("flaticon-sail-boat", '\ue946');
            Icons.Add("flaticon-sailing-boat", '\ue9bb');
            Icons.Add("flaticon-shot-putter", '\ue9bc');
            Icons.Add("flaticon-skateboard-2", '\ue9bd');
            Icons.Add("flaticon-skii-equipment", '\ue9be');
            Icons.Add("flaticon-skiing-equipment", '\ue9bf');
            Icons.Add("flaticon-skiing-silhouette", '\ue9c0');
            Icons.Add("flaticon-skydiving-silhouette-falling", '\ue9c1');
            Icons.Add("flaticon-snooker", '\ue9ea');
            Icons.Add("flaticon-snorkel", '\ue959');
            Icons.Add("flaticon-snow", '\ue966');
            Icons.Add("flaticon-snowboard-equipment", '\ue9c2');
            Icons.Add("flaticon-snowmobile", '\ue963');
            Icons.Add("flaticon-snowshoes", '\ue964');
            Icons.Add("flaticon-soccer-ball", '\ue9c3');
            Icons.Add("flaticon-soccer-ball-1", '\ue9c4');
            Icons.Add("flaticon-spear", '\ue95e');
            // U+E9D2 sits directly below flaticon-africa's U+E9D3 from the first run, so the two
            // runs interleave in code point space.
            Icons.Add("flaticon-sport-adapter", '\ue9d2');
            Icons.Add("flaticon-squash-ball", '\ue938');
            // A separate key from flaticon-squash-ball: U+E9C5 here against U+E938 there.
            Icons.Add("flaticon-squash-ball1", '\ue9c5');
            Icons.Add("flaticon-stretching-exercises", '\ue942');
            Icons.Add("flaticon-sumo-wrestler-ready-to-fight", '\ue955');
            Icons.Add("flaticon-surfing-board", '\ue9c6');
            Icons.Add("flaticon-synchronized-swimming-swimmers-couple-legs-on-water-waves", '\ue9c7');
            // U+E9EB, the highest value in the list, appears near the end of the second run, not
            // at the very end.
            Icons.Add("flaticon-table-football", '\ue9eb');
            Icons.Add("flaticon-taekwondo-silhouettes", '\ue9c8');
            Icons.Add("flaticon-tai-chi-chuan-person-silhouette-with-a-fight-sword", '\ue9c9');
            Icons.Add("flaticon-tai-chi-chuan-silhouette", '\ue9ca');
            Icons.Add("flaticon-tennis-ball", '\ue9cb');
            Icons.Add("flaticon-tennis-raquet-and-ball", '\ue937');
            Icons.Add("flaticon-trail-running-shoe", '\ue9cc');
            Icons.Add("flaticon-trampoline", '\ue941');
            Icons.Add("flaticon-triathlon-silhouettes-in-a-triangle", '\ue9cd');
            Icons.Add("flaticon-ultralight", '\ue947');
            Icons.Add("flaticon-volleyball-ball", '\ue9ce');
            Icons.Add("flaticon-water-ski-silhouette", '\ue9cf');
            Icons.Add("flaticon-wheels-skate", '\ue9d0');
            Icons.Add("flaticon-whip", '\ue9d1');
            Icons.Add("flaticon-wind", '\ue945');
            Icons.Add("flaticon-windsurf-sea", '\ue936');
            Icons.Add("flaticon-wing-chun", '\ue953');
            Icons.Add("flaticon-wrestling", '\ue93d');
            // Final entry; its key starts with x4, so it sorts last in the second run. Once this
            // line runs, the static constructor returns and the list is complete.
            Icons.Add("flaticon-x4-adventure-sportive-transport-side-view", '\ue931');

        }
    }
}
