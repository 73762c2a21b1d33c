using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// This layout holds its child items in a single line, either horizontally or vertically.
  /// </summary>
  public class Stack : Layout
  {
    /// <summary>
    /// Gets or sets whether the stack is oriented vertically or horizontally.
    /// </summary>
    public Orientation Orientation { get; set; }

    /// <summary>
    /// Gets immutable collection of implementing items.
    /// </summary>
    public ReadOnlyCollection<Item> Items { get; }

    /// <summary>
    /// The shared size group and stretch mode of each item.
    /// </summary>
    private readonly Dictionary<Item, Tuple<string?, bool>> _itemToSharedSizeAndMode = new Dictionary<Item, Tuple<string?, bool>>();

    /// <summary>
    /// The actual collection of items.
    /// </summary>
    protected readonly Collection<Item> _items = new Collection<Item>();

    /// <summary>
    /// Initializes a new instance of the <see cref="Stack" /> class.
    /// </summary>
    public Stack()
    {
      // The read-only wrapper is a live view of _items, so items added later appear in Items.
      Items = new ReadOnlyCollection<Item>(_items);
    }

    /// <summary>
    /// Adds an item to the stack.
    /// </summary>
    /// <param name="item">The stacked item to add.</param>
    /// <param name="sharedSizeGroup">The shared size group.</param>
    /// <param name="isStretched">Whether the item is stretched.</param>
    public void AddItem(Item item, string? sharedSizeGroup = null, bool isStretched = false)
    {
      ArgumentNullException.ThrowIfNull(item);
      // An item may be added once only, since its per-item settings are keyed by the item itself.
      if (_itemToSharedSizeAndMode.ContainsKey(item))
      {
        throw new ArgumentException("The item has already been added to the stack.", nameof(item));
      }
      // Settings are stored before the item is added, so lookups for any listed item succeed.
      _itemToSharedSizeAndMode[item] = new Tuple<string?, bool>(sharedSizeGroup, isStretched);
      _items.Add(item);
      // A new child takes the stack's current dialog and registers with it for automation.
      item.ParentDialog = ParentDialog;
    }

    /// <summary>
    /// Gets the shared size group for an item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>The shared size group, or null.</returns>
    internal string? GetSharedSizeGroup(Item item)
    {
      // Items not in this stack have no shared size group.
      return _itemToSharedSizeAndMode.TryGetValue(item, out var values) ? values.Item1 : null;
    }

    /// <summary>
    /// Gets whether the item is stretched.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>True if stretched, false if not stretched.</returns>
    internal bool GetIsStretched(Item item)
    {
      // Items not in this stack count as not stretched.
      return _itemToSharedSizeAndMode.TryGetValue(item, out var values) && values.Item2;
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IDialog? ParentDialog
    {
      get => base.ParentDialog;
      set
      {
        if (ParentDialog != value)
        {
          base.ParentDialog = value;
          // The child items should have the same parent dialog.
          foreach (var item in _items)
          {
            item.ParentDialog = ParentDialog;
          }
        }
      }
    }

    /// <inheritdoc />
    protected override Type GetKnownType()
    {
      return typeof(Stack);
    }
  }
}
