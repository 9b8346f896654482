// Replacement of the maker's framework: ProgressBar, a row of ItemsCount sprites under its object, filled from the left.
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.ProgressTools
{
    public class ProgressBar : MonoBehaviour
    {
        private const int ItemSize = 60;
        private const int ItemSpacing = 80;
        private readonly List<UISprite> _items = new List<UISprite>();
        private int _filled;

        // Set before DrawProgressItems.
        public int ItemsCount { get; set; }

        public void DrawProgressItems()
        {
            DestroyProgress();
            for (int i = 0; i < ItemsCount; i++)
            {
                var item = new GameObject("ProgressItem" + (i + 1));
                item.transform.parent = transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3((i - (ItemsCount - 1) / 2f) * ItemSpacing, 0);
                var sprite = item.AddComponent<UISprite>();
                sprite.width = sprite.height = ItemSize;
                sprite.depth = 10;
                _items.Add(sprite);
            }
            Show(0, false);
        }

        public void DestroyProgress()
        {
            foreach (var item in _items)
            {
                Destroy(item.gameObject);
            }
            _items.Clear();
        }

        // Fills this many items; animate pulses the newly filled ones.
        public void FillProgress(int filledItems, bool animate = true)
        {
            Show(filledItems, animate);
        }

        // Fills this fraction of the whole bar, counted in whole items.
        public void FillProgress(float fraction, bool animate = true)
        {
            Show((int)Math.Floor(fraction * _items.Count + 0.001f), animate);
        }

        private void Show(int filled, bool animate)
        {
            filled = Mathf.Clamp(filled, 0, _items.Count);
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].spriteName = i < filled ? "progress_item_full" : "progress_item_empty";
                if (animate && i >= _filled && i < filled)
                {
                    Pulse(_items[i].transform);
                }
            }
            _filled = filled;
        }

        private static void Pulse(Transform item)
        {
            var storyboard = item.gameObject.AddComponent<Storyboard>();
            var scale = new DoubleAnimation { From = 1, To = 1.3f, Duration = TimeSpan.FromMilliseconds(150), AutoReverse = true };
            scale.Tick += value => item.localScale = Vector3.one * (float)value;
            storyboard.Children.Add(scale);
            storyboard.Completed += (sender, args) => Destroy(storyboard);
            storyboard.Begin();
        }
    }
}
