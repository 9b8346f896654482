/*
 * Sends fish carrying letters across the screen from right to left on a timer and reports catches.
 * Init with answers stores the correct and incorrect letters, computes an off-screen start x and
 * starts a looping 200 ms timer. Each tick takes an inactive fish from the Fishes pool once the
 * previous fish has moved far enough away. The correct letter goes on every second or third fish,
 * random incorrect ones on the rest, avoiding back-to-back repeats. Catches are forwarded through
 * FishCatching, and Reset clears the pool between rounds.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace letters.Scripts.Pages.Recognizing
{
    public class FishesFactory : MonoBehaviour
    {
        public Action<GameObject, string> FishCatching;
        public DispatcherTimer TimerFishes;
        public List<Fish> Fishes;
        public UITexture FishBg;
        public BoxCollider HookCollider;
        private GameObject _prevFish;
        private Vector2 _screenSize;
        private Vector3 _fishPosition;
        private float _bottomUnderwaterY;
        private string _targetLetter;
        private const int AmountFishes = 6;
        private readonly List<string> _lettersGameList = new List<string>();
        private int _letterIndex;
        private string _prevLetter = string.Empty;
        private bool _isNumbers;

        public void Reset()
        {
            // With _prevFish null, the next tick spawns a fish at once.
            _prevFish = null;
            foreach (var fish in Fishes)
            {
                // x 2048 keeps inactive pool fish off screen.
                fish.transform.localPosition = new Vector2(2048,0);
                fish.transform.rotation = Quaternion.identity;
                fish.gameObject.SetActive(false);
            }
        }

        public void Init()
        {
            // CreateFish runs ten times: i goes from 1 to 5, twice each.
            for (var i = 1; i < AmountFishes; i++)
            {
                for (var t = 0; t < 2; t++)
                {
                    CreateFish();
                }
            }
        }

        public void Init(List<string> incorrectLetters, string correctLetter, bool isNumbers, Vector2 screenSize, float bottomUnderwater)
        {
            _letterIndex = 0;
            _targetLetter = correctLetter;
            _isNumbers = isNumbers;
            _bottomUnderwaterY = bottomUnderwater;
            _screenSize = screenSize;
            _lettersGameList.Clear();

            // Исходя из размера экрана и рыбы создаем стартовую позицию, за экран
            _fishPosition = new Vector3(_screenSize.x / 2 + FishBg.width * FishBg.transform.localScale.y, 0, 0);

            _lettersGameList.Clear();

            // Only incorrect letters go into the list; RunFish substitutes the correct one.
            // RunFish indexes this list, so incorrectLetters must contain at least one entry.
            foreach (var incorrectLetter in incorrectLetters)
            {
                _lettersGameList.Add(incorrectLetter);
            }

            GeneratorFishes();
        }

        private void Catching(GameObject go, string s)
        {
            // Invoked without a null check, so FishCatching must be set before any fish is caught.
            FishCatching(go, s);
        }

        #region generator

        private void GeneratorFishes()
        {
            // The previous timer is destroyed so that repeated Init calls leave a single running
            // timer.
            if (TimerFishes != null)
            {
                Destroy(TimerFishes);
            }
            TimerFishes = gameObject.AddComponent<DispatcherTimer>();
            TimerFishes.Interval = TimeSpan.FromMilliseconds(200);
            TimerFishes.IsLooped = true;
            TimerFishes.Tick += delegate
            {
                // A fish spawns when there is none yet or when the previous one is more than 1.5
                // scaled fish widths left of the start x. Example: width 200 at scale 1 means a
                // 300-unit gap.
                if (_prevFish == null || _fishPosition.x - _prevFish.transform.localPosition.x > FishBg.width * 1.5f * _prevFish.transform.localScale.x)
                {
                    RunFish();
                }
            };
            TimerFishes.Begin();
        }

        private void CreateFish()
        {
            // Always acts on the last entry of Fishes.
            var fish = Fishes[Fishes.Count - 1];
            fish.Label.transform.parent = fish.transform;
            fish.Label.transform.localScale = Vector3.one;
            fish.Label.color = Color.white;
            fish.gameObject.SetActive(false);
        }

        private void RunFish()
        {
            var maximum = Fishes.Count;
            // Integer Random.Range excludes its upper bound, so the search starts somewhere in 0
            // to Count-2 and probes forward, wrapping to 0. If every fish is active, the probe
            // returns to its start and no fish spawns this tick.
            var index = Random.Range(0, maximum - 1);

            for (var count = 0; count < maximum; count++)
            {
                if (Fishes[index].gameObject.activeSelf)
                {
                    index++;
                    if (index >= maximum)
                    {
                        index = 0;
                    }
                }
                else
                {
                    break;
                }
            }

            if (!Fishes[index].gameObject.activeSelf)
            {
                _letterIndex++;
                var fish = Fishes[index];

                fish.gameObject.SetActive(true);
                var startPosition = new Vector3(_fishPosition.x, _bottomUnderwaterY / 3, 0);
                // Fish cross to the mirrored x on the other side, moving from a third to a half of
                // the bottom y.
                var endPosition = new Vector3(-_fishPosition.x, _bottomUnderwaterY / 2, 0);

                // Алгоритм для генерации букв на рыбах
                var selectingLetter = _lettersGameList[Random.Range(0, _lettersGameList.Count)];
                // randomInterval is 2 or 3. When the counter divides evenly by it, the correct
                // letter is used: counter 6 always hits, counter 5 never does.
                var randomInterval = Random.Range(2, 4);

                if (_letterIndex % randomInterval == 0)
                {
                    selectingLetter = _targetLetter;
                }

                // Следим чтобы на определенном количестве рыб буква была правильной (от 2 до 3), в противном случае идет задержка между правильными буквами
                if (_prevLetter == selectingLetter) // Следим, чтобы буквы не повторялись
                {
                    // The replacement is the first incorrect letter that differs from the previous
                    // one.
                    selectingLetter = _lettersGameList.Find(s => s != _prevLetter);
                }

                fish.transform.eulerAngles = Vector3.zero;
                fish.GetComponent<BoxCollider>().enabled = true;
                // Cleared before subscribing so a reused fish carries only this one handler.
                fish.FishCatching = null;
                fish.FishCatching += Catching;

                if (_isNumbers)
                {
                    // Numbers use the built-in Arial font.
                    var font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
                    fish.Label.ambigiousFont = font;
                }
                fish.Label.text = selectingLetter;
                fish.Init(startPosition, endPosition, selectingLetter, HookCollider);

                _prevFish = fish.gameObject;
                _prevLetter = selectingLetter;

                // The counter wraps once it exceeds the list length: with 3 incorrect letters it
                // runs 1 to 4, then restarts at 0.
                if (_letterIndex > _lettersGameList.Count)
                {
                    _letterIndex = 0;
                }
            }
        }
        #endregion generator
    }
}
