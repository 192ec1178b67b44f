using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RenbeVik.InfinityScrollView
{
    /// <summary>
    /// Vertical list on a ScrollRect that recycles itemGenerate row objects over totalNumberItem
    /// rows of itemSize height: the rows in view are placed, named item_<row index> and reloaded
    /// with their row index whenever the first visible row changes.
    /// </summary>
    public class InfinityScrollView : MonoBehaviour
    {
        /// <summary>
        /// The row prefab; its InfinityBaseItem subclass fills a row in Reload.
        /// </summary>
        public InfinityBaseItem item;
        public float itemSize = 100f;
        public int itemGenerate = 5;
        public int totalNumberItem;

        private readonly List<InfinityBaseItem> _items = new List<InfinityBaseItem>();
        private int _firstIndex = int.MinValue;

        public RectTransform content
        {
            get { return GetComponent<ScrollRect>().content; }
        }

        /// <summary>
        /// Shows count rows from the top.
        /// </summary>
        public void Init(int count)
        {
            Setup(count);
            InternalReload();
        }

        public void Setup(int count)
        {
            totalNumberItem = count;
            Setup();
        }

        /// <summary>
        /// Makes row objects up to itemGenerate (those past it are hidden) and sizes the content to
        /// all rows.
        /// </summary>
        public void Setup()
        {
            while (_items.Count < itemGenerate)
            {
                _items.Add(Instantiate(item, content, false));
            }
            for (int i = itemGenerate; i < _items.Count; ++i)
            {
                _items[i].gameObject.SetActive(false);
            }
            content.sizeDelta = new Vector2(content.sizeDelta.x, itemSize * totalNumberItem);
        }

        /// <summary>
        /// Reloads the rows in view; unless keepPosition, the list goes back to its top first.
        /// </summary>
        public void InternalReload(bool keepPosition = false)
        {
            if (!keepPosition)
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0f);
            }
            Reload(FirstIndex());
        }

        private void Update()
        {
            if (_firstIndex != int.MinValue && FirstIndex() != _firstIndex)
            {
                Reload(FirstIndex());
            }
        }

        // The row at the top of the view, kept so that the generated rows never run past the end.
        private int FirstIndex()
        {
            int first = Mathf.FloorToInt(content.anchoredPosition.y / itemSize);
            return Mathf.Clamp(first, 0, Mathf.Max(0, totalNumberItem - itemGenerate));
        }

        private void Reload(int first)
        {
            _firstIndex = first;
            for (int i = 0; i < itemGenerate && i < _items.Count; ++i)
            {
                int index = first + i;
                InfinityBaseItem row = _items[i];
                row.gameObject.SetActive(index < totalNumberItem);
                if (index < totalNumberItem)
                {
                    row.transform.localPosition = new Vector3(row.transform.localPosition.x, -itemSize * index, 0f);
                    row.name = "item_" + index;
                    row.Reload(this, index);
                }
            }
        }
    }
}
