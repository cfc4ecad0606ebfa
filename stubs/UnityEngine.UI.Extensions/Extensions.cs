// Stand-in for the Unity UI Extensions library: menus, the fancy scroll view and its scroll
// controller, the soft mask, the cooldown button, the horizontal scroll snap and the radial slider.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public abstract class Menu<T> : MonoBehaviour where T : Menu<T>
    {
        public static T Instance { get; private set; }

        /// <summary>The scene's menu of type T, inactive too; it becomes the Instance.</summary>
        static GameObject Scene => (Instance = Host.SceneObjects.Select(o => o.GetComponent<T>()).First(m => m != null)).gameObject;

        protected static void Open() => Scene.SetActive(true);
        protected static void Close() => Scene.SetActive(false);
    }

    public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T> { }

    public sealed class FancyScrollViewNullContext { }

    public abstract class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        protected TContext Context { get; private set; }
        public int DataIndex { get; set; }

        public virtual void SetContext(TContext context) => Context = context;
        public abstract void UpdateContent(TData itemData);

        /// <summary>The cell's place in the view, 0 to 1.</summary>
        public virtual void UpdatePosition(float position) { }
        public virtual void SetVisible(bool visible) => gameObject.SetActive(visible);
    }

    public abstract class FancyScrollViewCell<TData> : FancyScrollViewCell<TData, FancyScrollViewNullContext> { }

    public class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
        [SerializeField] protected float cellInterval = 0.2f;
        [SerializeField] protected float cellOffset = 0.5f;
        [SerializeField] protected GameObject cellBase;
        [SerializeField] protected Transform cellContainer;
        protected List<TData> cellData = new List<TData>();
        readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
        TContext context;
        float currentPosition;

        /// <summary>The template stays hidden: the cells are copies of it.</summary>
        protected void Awake() => cellBase.SetActive(false);

        protected void SetContext(TContext context)
        {
            this.context = context;
            cells.ForEach(c => c.SetContext(context));
        }

        protected void UpdateContents() => UpdatePosition(currentPosition);

        /// <summary>
        /// Item i is at (i - position) x cellInterval + cellOffset: those at 0 to 1 are shown, each
        /// by the cell i modulo the cell count, named after the template and i (so that the host can
        /// click it); the other cells are hidden.
        /// </summary>
        public void UpdatePosition(float position)
        {
            currentPosition = position;
            int count = Mathf.FloorToInt(1f / cellInterval) + 2;
            int first = -Mathf.FloorToInt(cellOffset / cellInterval - position);
            while (cells.Count < count)
            {
                var cell = Instantiate(cellBase).GetComponent<FancyScrollViewCell<TData, TContext>>();
                cell.transform.SetParent(cellContainer, false);
                cell.SetContext(context);
                cells.Add(cell);
            }
            for (int i = first; i < first + count; i++)
            {
                var cell = cells[(i % count + count) % count];
                float p = (i - position) * cellInterval + cellOffset;
                bool visible = i >= 0 && i < cellData.Count && p <= 1f;
                cell.SetVisible(visible);
                if (!visible) continue;
                cell.DataIndex = i;
                cell.name = cellBase.name + i;
                cell.UpdateContent(cellData[i]);
                cell.UpdatePosition(p);
            }
        }
    }

    public class FancyScrollView<TData> : FancyScrollView<TData, FancyScrollViewNullContext> { }

    /// <summary>The scroll position, in items: moved by ScrollTo, raising OnUpdatePosition.</summary>
    public class ScrollPositionController : MonoBehaviour
    {
        public class UpdatePositionEvent : UnityEvent<float> { }

        public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();
        int dataCount;
        float position, from, to, duration, elapsed;

        public void SetDataCount(int count) => dataCount = count;

        public void ScrollTo(int index, float duration)
        {
            from = position;
            to = Mathf.Clamp(index, 0, dataCount - 1);
            this.duration = duration;
            elapsed = 0;
            if (duration <= 0) Move(to);
        }

        void Update()
        {
            if (elapsed >= duration) return;
            elapsed += Time.deltaTime;
            Move(Mathf.Lerp(from, to, elapsed / duration));
        }

        void Move(float p) => OnUpdatePosition.Invoke(position = p);
    }

    public class SoftMaskScript : MonoBehaviour
    {
        /// <summary>How much of the masked image is cut off, 0 to 1.</summary>
        public float CutOff;
    }

    /// <summary>A press starts the cooldown: the elapsed time grows each frame up to the timeout.</summary>
    public class CooldownButton : MonoBehaviour, IPointerDownHandler
    {
        public float CooldownTimeout;
        public float CooldownTimeElapsed;
        public bool CooldownActive;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (CooldownActive) return;
            CooldownTimeElapsed = 0;
            CooldownActive = true;
        }

        void Update()
        {
            if (!CooldownActive) return;
            CooldownTimeElapsed = Mathf.Min(CooldownTimeElapsed + Time.deltaTime, CooldownTimeout);
            CooldownActive = CooldownTimeElapsed < CooldownTimeout;
        }
    }

    /// <summary>Pages are the children of the content; GoToScreen makes one the current page.</summary>
    public class HorizontalScrollSnap : MonoBehaviour
    {
        [SerializeField] Transform content = default;
        public int CurrentPage { get; private set; }

        public void GoToScreen(int page)
        {
            if (page >= 0 && page < content.childCount) CurrentPage = page;
        }
    }

    public class RadialSlider : MonoBehaviour
    {
        float value;

        /// <summary>0 to 1, the share of the full turn.</summary>
        public float Value { get => value; set => this.value = Mathf.Clamp01(value); }

        /// <summary>0 to 360 degrees.</summary>
        public float Angle { get => value * 360f; set => Value = value / 360f; }
    }
}
