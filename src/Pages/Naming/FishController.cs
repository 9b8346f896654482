/*
 * Keeps one randomly chosen fish from the Fishes pool swimming across the screen. Each pass hides
 * every candidate, picks one, and mirrors it left or right through the sign of its x scale. It
 * then attaches a Fish component that moves it between two mirrored points. When that component
 * reports completion, the next pass starts, so passes chain for as long as the object lives. Init
 * starts the cycle, and disabling hides the current fish.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace letters.Scripts.Pages.Naming
{
    public class FishController : MonoBehaviour
    {
        public List<GameObject> Fishes;
        private GameObject _fish;
        public Transform FishPosition;

        public void Init()
        {
            CreateFish();
        }

        private void OnDisable()
        {
            if (_fish)
            {
                _fish.SetActive(false);
            }
        }

        private void CreateFish()
        {
            foreach (var f in Fishes)
            {
                f.gameObject.SetActive(false);
            }
            // Range(0, 2) yields 0 or 1, so direction is +1 or -1 with equal chance.
            int direction = Random.Range(0, 2) == 1 ? 1 : -1;
            _fish = Fishes.GetRandomItem();
            // A negative x scale flips the sprite; dividing by 3 gives, for direction -1, a scale
            // of (-1/3, 1/3, 1/3).
            _fish.transform.localScale = new Vector3(direction, 1, 1) / 3;
            _fish.SetActive(true);
            // Start is FishPosition mirrored across x = 0, so with FishPosition x = 500 the fish
            // travels between -500 and 500.
            var startPosition = new Vector3(-FishPosition.localPosition.x, FishPosition.localPosition.y, 0);
            var targetPosition = new Vector3(FishPosition.localPosition.x, FishPosition.localPosition.y, 0);
            var fish = _fish.AddComponent<Fish>();
            var displacementCoeff = 1 / 3f;
            // Direction +1 swims from the mirrored point to FishPosition; direction -1 swims the
            // opposite way.
            if (direction == 1)
            {
                fish.Init(startPosition, targetPosition, 1, displacementCoeff);
            }
            else
            {
                fish.Init(targetPosition, startPosition, 1, displacementCoeff);
            }
            fish.AnimationCompleted += (sender, args) => CreateFish();
        }
    }
}
