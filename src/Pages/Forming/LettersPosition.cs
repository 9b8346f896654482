/*
 * Maps each lowercase letter to a fixed list of 2D positions that callers read with
 * GetLetterPositions. The whole table is built once, when the static class is first used, and is
 * never changed by this class afterwards. Every entry is a plain Vector2 literal, so the data
 * carries no sizes, depths or other values alongside the positions.
 */
using System.Collections.Generic;

namespace letters.Scripts.Pages.Forming
{
    /// <summary>
    /// Holds data only, with a single lookup method and no state beyond the table.
    /// </summary>
    public static class LettersPosition
    {
        /// <summary>
        /// Has exactly 26 keys, 'a' through 'z', all lowercase. Each list holds between four and
        /// six positions: for example 'f', 'h', 'i', 'p', 't', 'v', 'x' and 'z' have four; 'a',
        /// 'b', 'e', 'g', 'm', 'q', 'w' and 'y' have six; the rest have five. The order of entries
        /// inside a list is the only thing that ties a position to a particular index, so callers
        /// that pair positions with other per-letter data by index depend on this order staying
        /// fixed. The x values are not sorted, and some are negative, so no entry should be assumed
        /// to lie to the right of the one before it.
        /// </summary>
        private static readonly Dictionary<char, List<UnityEngine.Vector2>> Parts = new Dictionary<char, List<UnityEngine.Vector2>>
        {
            {
                'a', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(53, 5),
                    new UnityEngine.Vector2(152, -110),
                    new UnityEngine.Vector2(294, 4),
                    new UnityEngine.Vector2(598, 39),
                    new UnityEngine.Vector2(597, -180),
                    new UnityEngine.Vector2(798, -73),

                }
            },
            {
                 'b', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(97, -54),
                    new UnityEngine.Vector2(137, 163),
                    new UnityEngine.Vector2(200, -129),
                    new UnityEngine.Vector2(514, 7),
                    new UnityEngine.Vector2(715, 51),
                    new UnityEngine.Vector2(714, -168),

                }
            },
            {
                 'c', new List<UnityEngine.Vector2>()
                {
                    new UnityEngine.Vector2(185, 195),
                    new UnityEngine.Vector2(-14, -38),
                    new UnityEngine.Vector2(225, -192),
                    new UnityEngine.Vector2(660, 38),
                    new UnityEngine.Vector2(662, -178),

                }
            },
            {
                 'd', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(148, 168),
                    new UnityEngine.Vector2(-32, 0),
                    new UnityEngine.Vector2(149, -120),
                    new UnityEngine.Vector2(655, 109),
                    new UnityEngine.Vector2(655, -140),

                }
            },
            {
                 'e', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(187, 215),
                    new UnityEngine.Vector2(177, 20),
                    new UnityEngine.Vector2(189, -191),
                    new UnityEngine.Vector2(658, 70),
                    new UnityEngine.Vector2(659, -60),
                    new UnityEngine.Vector2(656, -202),

                }
            },
            {
                 'f', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(352, 164),
                    new UnityEngine.Vector2(334, -119),
                    new UnityEngine.Vector2(727, 172),
                    new UnityEngine.Vector2(716, -128),

                }
            },
            {
                 'g', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(159, 249),
                    new UnityEngine.Vector2(2, -12),
                    new UnityEngine.Vector2(250, -69),
                    new UnityEngine.Vector2(608, 33),
                    new UnityEngine.Vector2(684, -1),
                    new UnityEngine.Vector2(672, -194),


                }
            },
            {
                 'h', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(12, 1),
                    new UnityEngine.Vector2(253, 1),
                    new UnityEngine.Vector2(537, 0),
                    new UnityEngine.Vector2(727, -74),

                }
            },
            {
                 'i', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(355, 138),
                    new UnityEngine.Vector2(355, -144),
                    new UnityEngine.Vector2(593, 235),
                    new UnityEngine.Vector2(594, -96),

                }
            },
            {
                 'j', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(346, 152),
                    new UnityEngine.Vector2(341, -142),
                    new UnityEngine.Vector2(624, 250),
                    new UnityEngine.Vector2(624, 64),
                    new UnityEngine.Vector2(594, -165),


                }
            },
            {
                 'k', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(-46, 1),
                    new UnityEngine.Vector2(208, 162),
                    new UnityEngine.Vector2(216, -134),
                    new UnityEngine.Vector2(651, 118),
                    new UnityEngine.Vector2(651, -168),


                }
            },
            {
                 'l', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(287, 157),
                    new UnityEngine.Vector2(287, -96),
                    new UnityEngine.Vector2(426, -237),
                    new UnityEngine.Vector2(748, 137),
                    new UnityEngine.Vector2(772, -136),

                }
            },
            {
                 'm', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(-108, 1),
                    new UnityEngine.Vector2(71, 102),
                    new UnityEngine.Vector2(254, 1),
                    new UnityEngine.Vector2(423, -80),
                    new UnityEngine.Vector2(574, -74),
                    new UnityEngine.Vector2(766, -74),

                }
            },
            {
                 'n', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(-38, 1),
                    new UnityEngine.Vector2(137, -2),
                    new UnityEngine.Vector2(313, 1),
                    new UnityEngine.Vector2(547, -79),
                    new UnityEngine.Vector2(726, -75)
                }
            },
            {
                 'o', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(-76, 48),
                    new UnityEngine.Vector2(199, 94),
                    new UnityEngine.Vector2(125, -169),
                    new UnityEngine.Vector2(642, -49),
                    new UnityEngine.Vector2(690, -124),

                }
            },
            {
                 'p', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(250, 168),
                    new UnityEngine.Vector2(225, -21),
                    new UnityEngine.Vector2(672, 22),
                    new UnityEngine.Vector2(679, -115),
                }
            },
            {
                 'q', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(54, 22),
                    new UnityEngine.Vector2(246, 142),
                    new UnityEngine.Vector2(298, -98),
                    new UnityEngine.Vector2(636, 80),
                    new UnityEngine.Vector2(634, -108),
                    new UnityEngine.Vector2(808, -72),
                }
            },
            {
                 'r', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(128, -40),
                    new UnityEngine.Vector2(297, 124),
                    new UnityEngine.Vector2(371, -133),
                    new UnityEngine.Vector2(733, 44),
                    new UnityEngine.Vector2(670, -161),

                }
            },
            {
                 's', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(193, 204),
                    new UnityEngine.Vector2(198, -8),
                    new UnityEngine.Vector2(189, -197),
                    new UnityEngine.Vector2(670, 14),
                    new UnityEngine.Vector2(670, -154),
                }
            },
            {
                 't', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(317, 245),
                    new UnityEngine.Vector2(318, -56),
                    new UnityEngine.Vector2(729, 168),
                    new UnityEngine.Vector2(766, -117),

                }
            },
            {
                 'u', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(-1, 92),
                    new UnityEngine.Vector2(168, -182),
                    new UnityEngine.Vector2(334, 92),
                    new UnityEngine.Vector2(587, -75),
                    new UnityEngine.Vector2(771, -75),
                }
            },
            {
                 'v', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(32, 2),
                    new UnityEngine.Vector2(272, 1),
                    new UnityEngine.Vector2(579, -79),
                    new UnityEngine.Vector2(760, -79),


                }
            },
            {
                 'w', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(-118, 0),
                    new UnityEngine.Vector2(66, 2),
                    new UnityEngine.Vector2(237, 0),
                    new UnityEngine.Vector2(466, -78),
                    new UnityEngine.Vector2(612, -44),
                    new UnityEngine.Vector2(759, -81),

                }
            },
            {
                 'x', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(134, 152),
                    new UnityEngine.Vector2(131, -140),
                    new UnityEngine.Vector2(528, -80),
                    new UnityEngine.Vector2(747, -79),


                }
            },
            {
                 'y', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(190, 154),
                    new UnityEngine.Vector2(273, -88),
                    new UnityEngine.Vector2(383, 162),
                    new UnityEngine.Vector2(582, 20),
                    new UnityEngine.Vector2(769, 71),
                    new UnityEngine.Vector2(659, -171),

                }
            },
            {
                 'z', new List<UnityEngine.Vector2>
                {
                    new UnityEngine.Vector2(189, 120),
                    new UnityEngine.Vector2(185, -114),
                    new UnityEngine.Vector2(673, 24),
                    new UnityEngine.Vector2(668, -185),
                }
            }
        };

        /// <summary>
        /// Returns the positions for one letter in their stored order. The result is the list held
        /// in the table itself, not a copy, because List is a reference type and the indexer hands
        /// back that same reference. Any change a caller makes to it, such as adding or removing an
        /// element, is seen by every later call for the same letter.
        /// </summary>
        public static List<UnityEngine.Vector2> GetLetterPositions(char letter)
        {
            // The dictionary indexer throws KeyNotFoundException for any character that is not a
            // key, including uppercase letters, digits and spaces, so 'A' fails while 'a' returns
            // its six positions.
            return Parts[letter];
        }
    }
}
