/*
 * Only retains itself; it registers no listeners and leaves the injected model unread.
 */
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// GlobalUICommand
/// </summary>
public class GlobalUICommand : EventCommand
{
    /// Model
    [Inject]
    public Model model { get; set; }

    /// Create Business Logic & Bind EventListener
    public override void Execute()
    {
        Retain();
    }
}
