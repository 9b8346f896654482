/*
 * Holds five fixed slots on the raft and decides whether a dropped timber may snap into one. A
 * slot counts as reached when the timber lies within 80 units of it on both axes. In normal mode
 * the timber's letter must also match the letter on that slot's top sprite, while baby mode
 * accepts any free slot. Passed records which slots are filled. CheckCorrectPosition stores the
 * matched slot in CorrectPositionIndex for SetCorrectPosition to use, and ClearRaft frees every
 * slot for a new raft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace letters.Scripts.Pages.LowerCase
{
    public class RaftController : MonoBehaviour
    {
        /// <summary>
        /// Slot centres in local coordinates, left to right. A slot's index is shared by Passed,
        /// _beamDepth and both sprite arrays.
        /// </summary>
        private readonly List<Vector2> _correctPositions = new List<Vector2>
        {
            new Vector2(-815, -250),
            new Vector2(-665, -250),
            new Vector2(-515, -250),
            new Vector2(-370, -250),
            new Vector2(-225, -250),
        };

        public UISprite[] TopLettersSprites;
        public UISprite[] BottomLettersSprites;

        /// <summary>
        /// One flag per slot, set when a timber snaps there.
        /// </summary>
        public bool[] Passed = new bool[5];

        /// <summary>
        /// Written by CheckCorrectPosition on a match and read by SetCorrectPosition, so the check
        /// must come before the snap.
        /// </summary>
        public int CorrectPositionIndex;

        /// <summary>
        /// Depth of the beam under each slot. A snapped timber is drawn one step below it: slot 2
        /// gives the timber -16 and its labels -15.
        /// </summary>
        private readonly int[] _beamDepth = { -19, -17, -15, -13, - 11 };

        private const float Near = 80;

        /// <summary>
        /// In normal mode both sprites for the slot show the letter's "_small" image in full white
        /// at depth -24. In baby mode they are hidden, since any timber fits any slot.
        /// </summary>
        public void InitRaft(bool isBabyMode, int index, string letter)
        {
            var sprite = BottomLettersSprites[index];
            var spriteBig = TopLettersSprites[index];

            if (!isBabyMode)
            {
                sprite.enabled = true;
                spriteBig.enabled = true;

                sprite.spriteName = letter + "_small";
                sprite.color = new Color32(255, 255, 255, 255);
                sprite.depth = -24;
                spriteBig.spriteName = letter + "_small";
                spriteBig.color = new Color32(255, 255, 255, 255);
                spriteBig.depth = -24;
            }
            else
            {
                sprite.enabled = false;
                spriteBig.enabled = false;
            }
        }

        /// <summary>
        /// Gives the target for the drag hint. Normal mode picks the first free slot whose top
        /// sprite name starts with the letter; for "b" against "a_small", "b_small" and so on, it
        /// returns (-665, -250). Baby mode picks the first free slot. If nothing matches, a random
        /// slot index from 0 to 4 is used.
        /// </summary>
        public Vector2 GetCorrectPositionFromLetter(bool isBabyMode, string letter)
        {
            if (!isBabyMode)
            {

                for (int i = 0; i < _correctPositions.Count; i++)
                {
                    if (TopLettersSprites[i].spriteName[0].ToString() == letter && !Passed[i])
                    {
                        return _correctPositions[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < _correctPositions.Count; i++)
                {
                    if (!Passed[i])
                    {
                        return _correctPositions[i];
                    }
                }
            }
            return _correctPositions[Random.Range(0, _correctPositions.Count)];
        }

        public bool CheckCorrectPosition(Timber timber)
        {
            for (int i = 0; i < _correctPositions.Count; i++)
            {
                // The timber's first label holds its letter as sprite name, and it is compared
                // with the first character of the slot's sprite name.
                if (IsNearly(timber.transform.localPosition, _correctPositions[i]) && timber.Labels[0].spriteName == GetLetter(i) && !Passed[i])
                {
                    CorrectPositionIndex = i;
                    return true;
                }
            }
            return false;
        }

        public void SetCorrectPosition(Timber timber)
        {
                timber.transform.localPosition = _correctPositions[CorrectPositionIndex];
                timber.SetDepth(_beamDepth[CorrectPositionIndex] - 1);
                Passed[CorrectPositionIndex] = true;
                timber.IsSnapped = true;
        }

        /// <summary>
        /// Snaps to the first slot in list order whose window holds the timber. Neighbouring
        /// windows overlap: x = -740 is within 80 of both -815 and -665, and it goes to -815.
        /// </summary>
        public void SetAnyPosition(Timber timber)
        {
            var position = timber.transform.localPosition;
            var posItem = _correctPositions.Find(a => IsNearly(position, a));

            var index = _correctPositions.IndexOf(posItem);

            timber.transform.localPosition = posItem;
            timber.SetDepth(_beamDepth[index] - 1);
            Passed[index] = true;
            timber.IsSnapped = true;
        }
        public void ClearRaft()
        {
            for (int i = 0; i < Passed.Length; i++)
            {
                Passed[i] = false;
            }
        }

        /// <summary>
        /// Baby mode's test: any slot, free or not, within range counts here, and CheckPassed then
        /// checks whether it is free.
        /// </summary>
        public bool CheckAnyPossiblePosition(Vector2 position)
        {
            return _correctPositions.Any(a => IsNearly(position, a));
        }

        /// <summary>
        /// Open box test in which both offsets must be strictly below 80. (-800, -230) is near
        /// (-815, -250), but x = -735 is not.
        /// </summary>
        private static bool IsNearly(Vector2 position, Vector2 correctPosition)
        {
            return position.x > correctPosition.x - Near && position.x < correctPosition.x + Near &&
				position.y > correctPosition.y - Near && position.y < correctPosition.y + Near;
        }

        /// <summary>
        /// Reports whether the first slot near the position is still free. It expects the caller to
        /// have already confirmed that such a slot exists.
        /// </summary>
        public bool CheckPassed(Vector2 position)
        {
            var posItem = _correctPositions.Find(a => IsNearly(position, a));
            var index = _correctPositions.IndexOf(posItem);

            return !Passed[index];
        }

        private string GetLetter(int index)
        {
            return TopLettersSprites[index].spriteName[0].ToString();
        }
    }
}
