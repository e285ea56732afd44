/*
 * Supplies add and remove accessors for twenty-five events of the ActiveX host class AxvaSpread,
 * each keeping its handler chain in a private field of the matching delegate type. Every accessor
 * follows one lock-free pattern: read the field, build a new chain with Delegate.Combine or
 * Delegate.Remove, and publish it with Interlocked.CompareExchange only if the field still holds
 * the value that was read, retrying otherwise. Because delegates are immutable, a caller that has
 * already read a field keeps an intact chain while subscribers change. Nothing in these accessors
 * invokes a handler. Each event reads and writes only its own field.
 */
namespace AxFPSpread
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    public partial class AxvaSpread : AxHost
    {
        /// <summary>
        /// Removing the last handler leaves oleGiveFeedback null, since Delegate.Remove returns
        /// null for an empty result, and a later add starts again from that null.
        /// </summary>
        public event _DSpreadEvents_OLEGiveFeedbackEventHandler OLEGiveFeedback
        {
            add
            {
                // The snapshot is both the comparand for the exchange and the loop's exit test, so
                // it must be the exact value the new chain was built from.
                _DSpreadEvents_OLEGiveFeedbackEventHandler oLEGiveFeedbackEventHandler;
                // Only the first pass reads the field directly; later passes reuse the value
                // CompareExchange returned, which is what the field held at the failed attempt.
                _DSpreadEvents_OLEGiveFeedbackEventHandler location = this.oleGiveFeedback;
                do
                {
                    oLEGiveFeedbackEventHandler = location;
                    // Delegate.Combine appends value's invocation list after the existing one, so
                    // handlers run in subscription order; with a null snapshot it yields value,
                    // and with a null value it yields the snapshot unchanged.
                    _DSpreadEvents_OLEGiveFeedbackEventHandler value2 = (_DSpreadEvents_OLEGiveFeedbackEventHandler) Delegate.Combine(oLEGiveFeedbackEventHandler, value);
                    // CompareExchange stores value2 only if the field still equals the snapshot,
                    // and returns the field's prior content either way. Example: threads adding B
                    // and C both read [A]; the first to swap leaves [A,B], the other gets [A,B]
                    // back, rebuilds [A,B,C] and swaps on its second pass, so neither subscription
                    // is lost.
                    location = Interlocked.CompareExchange<_DSpreadEvents_OLEGiveFeedbackEventHandler>(ref this.oleGiveFeedback, value2, oLEGiveFeedbackEventHandler);
                }
                while (location != oLEGiveFeedbackEventHandler);
            }
            // Removal uses the same retry loop, so a removal racing with an addition is applied to
            // whichever chain is current rather than to a stale copy.
            remove
            {
                _DSpreadEvents_OLEGiveFeedbackEventHandler oLEGiveFeedbackEventHandler;
                _DSpreadEvents_OLEGiveFeedbackEventHandler location = this.oleGiveFeedback;
                do
                {
                    oLEGiveFeedbackEventHandler = location;
                    // Delegate.Remove drops the last occurrence of value's list. Example: [A,B,A]
                    // minus A gives [A,B]; [A] minus A gives null; removing an absent handler
                    // returns the snapshot itself, so the exchange writes back the same chain and
                    // the loop ends after one pass.
                    _DSpreadEvents_OLEGiveFeedbackEventHandler value2 = (_DSpreadEvents_OLEGiveFeedbackEventHandler) Delegate.Remove(oLEGiveFeedbackEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_OLEGiveFeedbackEventHandler>(ref this.oleGiveFeedback, value2, oLEGiveFeedbackEventHandler);
                }
                while (location != oLEGiveFeedbackEventHandler);
            }
        }

        /// <summary>
        /// Contention on oleSetData only makes accessors of this event retry; an add running at the
        /// same moment on another event exchanges a different field and succeeds independently.
        /// </summary>
        public event _DSpreadEvents_OLESetDataEventHandler OLESetData
        {
            add
            {
                _DSpreadEvents_OLESetDataEventHandler oLESetDataEventHandler;
                _DSpreadEvents_OLESetDataEventHandler location = this.oleSetData;
                do
                {
                    oLESetDataEventHandler = location;
                    // The cast is needed because Delegate.Combine returns the base Delegate type;
                    // with both operands typed as _DSpreadEvents_OLESetDataEventHandler, a
                    // non-null result has that type, and a null result casts to null without
                    // error.
                    _DSpreadEvents_OLESetDataEventHandler value2 = (_DSpreadEvents_OLESetDataEventHandler) Delegate.Combine(oLESetDataEventHandler, value);
                    // If the exchange fails nothing has been published, so the chain built on this
                    // pass is simply discarded and rebuilt from the newer value.
                    location = Interlocked.CompareExchange<_DSpreadEvents_OLESetDataEventHandler>(ref this.oleSetData, value2, oLESetDataEventHandler);
                }
                while (location != oLESetDataEventHandler);
            }
            remove
            {
                _DSpreadEvents_OLESetDataEventHandler oLESetDataEventHandler;
                // The snapshot may be null when nothing is subscribed; Delegate.Remove(null,
                // value) returns null, so unsubscribing from an empty event completes quietly in
                // one pass.
                _DSpreadEvents_OLESetDataEventHandler location = this.oleSetData;
                do
                {
                    oLESetDataEventHandler = location;
                    // Removing null leaves the chain unchanged, because Delegate.Remove returns
                    // its source when the value to remove is null.
                    _DSpreadEvents_OLESetDataEventHandler value2 = (_DSpreadEvents_OLESetDataEventHandler) Delegate.Remove(oLESetDataEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_OLESetDataEventHandler>(ref this.oleSetData, value2, oLESetDataEventHandler);
                }
                while (location != oLESetDataEventHandler);
            }
        }

        /// <summary>
        /// Subscribing the same handler twice puts it in the chain twice, and it then needs two
        /// removals before it is gone; the accessors do not filter duplicates.
        /// </summary>
        public event _DSpreadEvents_OLEStartDragEventHandler OLEStartDrag
        {
            add
            {
                _DSpreadEvents_OLEStartDragEventHandler oLEStartDragEventHandler;
                _DSpreadEvents_OLEStartDragEventHandler location = this.oleStartDrag;
                do
                {
                    oLEStartDragEventHandler = location;
                    // Example with a multicast value: adding [X,Y] to [A] yields [A,X,Y], because
                    // Combine appends every entry of value's own invocation list.
                    _DSpreadEvents_OLEStartDragEventHandler value2 = (_DSpreadEvents_OLEStartDragEventHandler) Delegate.Combine(oLEStartDragEventHandler, value);
                    // The exchange replaces the field reference atomically, so a reader of
                    // oleStartDrag sees either the old delegate or value2, never a partly built
                    // chain.
                    location = Interlocked.CompareExchange<_DSpreadEvents_OLEStartDragEventHandler>(ref this.oleStartDrag, value2, oLEStartDragEventHandler);
                }
                while (location != oLEStartDragEventHandler);
            }
            remove
            {
                _DSpreadEvents_OLEStartDragEventHandler oLEStartDragEventHandler;
                _DSpreadEvents_OLEStartDragEventHandler location = this.oleStartDrag;
                do
                {
                    oLEStartDragEventHandler = location;
                    // A multicast value is removed only as a contiguous run: removing [X,Y] from
                    // [A,X,Y] gives [A], while removing [X,Y] from [X,A,Y] finds no match and
                    // leaves the chain as is.
                    _DSpreadEvents_OLEStartDragEventHandler value2 = (_DSpreadEvents_OLEStartDragEventHandler) Delegate.Remove(oLEStartDragEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_OLEStartDragEventHandler>(ref this.oleStartDrag, value2, oLEStartDragEventHandler);
                }
                while (location != oLEStartDragEventHandler);
            }
        }

        /// <summary>
        /// The accessor bodies of all twenty-five events differ only in delegate type and field,
        /// here beforeUserSort, so a change to the pattern has to be made in all fifty accessors
        /// alike.
        /// </summary>
        public event _DSpreadEvents_BeforeUserSortEventHandler BeforeUserSort
        {
            add
            {
                _DSpreadEvents_BeforeUserSortEventHandler beforeUserSortEventHandler;
                _DSpreadEvents_BeforeUserSortEventHandler location = this.beforeUserSort;
                // The do-while shape guarantees one attempt; with no other writer the first
                // exchange succeeds and the loop runs exactly once.
                do
                {
                    beforeUserSortEventHandler = location;
                    _DSpreadEvents_BeforeUserSortEventHandler value2 = (_DSpreadEvents_BeforeUserSortEventHandler) Delegate.Combine(beforeUserSortEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_BeforeUserSortEventHandler>(ref this.beforeUserSort, value2, beforeUserSortEventHandler);
                }
                while (location != beforeUserSortEventHandler);
            }
            remove
            {
                _DSpreadEvents_BeforeUserSortEventHandler beforeUserSortEventHandler;
                // Removing from a chain another thread has just emptied still converges: the retry
                // snapshots null, Remove yields null, and exchanging null for null succeeds.
                _DSpreadEvents_BeforeUserSortEventHandler location = this.beforeUserSort;
                do
                {
                    beforeUserSortEventHandler = location;
                    _DSpreadEvents_BeforeUserSortEventHandler value2 = (_DSpreadEvents_BeforeUserSortEventHandler) Delegate.Remove(beforeUserSortEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_BeforeUserSortEventHandler>(ref this.beforeUserSort, value2, beforeUserSortEventHandler);
                }
                while (location != beforeUserSortEventHandler);
            }
        }

        /// <summary>
        /// Handlers added here live in afterUserSort and those of BeforeUserSort in beforeUserSort,
        /// so subscribing to one does not subscribe to the other.
        /// </summary>
        public event _DSpreadEvents_AfterUserSortEventHandler AfterUserSort
        {
            add
            {
                _DSpreadEvents_AfterUserSortEventHandler afterUserSortEventHandler;
                _DSpreadEvents_AfterUserSortEventHandler location = this.afterUserSort;
                do
                {
                    // Reassigning the snapshot at the top of each pass is what makes a retry build
                    // on the newest chain, since after a failed exchange location holds the other
                    // writer's result.
                    afterUserSortEventHandler = location;
                    // Trace with no contention: afterUserSort is null and value is H;
                    // Combine(null, H) returns H, the exchange finds null as expected, stores H
                    // and returns null, which equals the snapshot, so the loop exits.
                    _DSpreadEvents_AfterUserSortEventHandler value2 = (_DSpreadEvents_AfterUserSortEventHandler) Delegate.Combine(afterUserSortEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_AfterUserSortEventHandler>(ref this.afterUserSort, value2, afterUserSortEventHandler);
                }
                while (location != afterUserSortEventHandler);
            }
            remove
            {
                _DSpreadEvents_AfterUserSortEventHandler afterUserSortEventHandler;
                _DSpreadEvents_AfterUserSortEventHandler location = this.afterUserSort;
                do
                {
                    afterUserSortEventHandler = location;
                    // Trace: afterUserSort holds [H]; Remove([H], H) returns null, the exchange
                    // stores null and returns [H], matching the snapshot, so the event is left
                    // with no subscribers.
                    _DSpreadEvents_AfterUserSortEventHandler value2 = (_DSpreadEvents_AfterUserSortEventHandler) Delegate.Remove(afterUserSortEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_AfterUserSortEventHandler>(ref this.afterUserSort, value2, afterUserSortEventHandler);
                }
                while (location != afterUserSortEventHandler);
            }
        }

        /// <summary>
        /// Named KeyDownEvent, it is a member separate from the KeyDown event AxHost inherits from
        /// Control, with its own delegate type and its own field keyDown; subscribers must pick the
        /// one they mean.
        /// </summary>
        public event _DSpreadEvents_KeyDownEventHandler KeyDownEvent
        {
            add
            {
                _DSpreadEvents_KeyDownEventHandler keyDownEventHandler;
                _DSpreadEvents_KeyDownEventHandler location = this.keyDown;
                do
                {
                    keyDownEventHandler = location;
                    // The combined chain is a new delegate object and the one held in keyDown
                    // stays unchanged, which is why a failed exchange can drop value2 without
                    // undoing anything.
                    _DSpreadEvents_KeyDownEventHandler value2 = (_DSpreadEvents_KeyDownEventHandler) Delegate.Combine(keyDownEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_KeyDownEventHandler>(ref this.keyDown, value2, keyDownEventHandler);
                }
                while (location != keyDownEventHandler);
            }
            remove
            {
                _DSpreadEvents_KeyDownEventHandler keyDownEventHandler;
                _DSpreadEvents_KeyDownEventHandler location = this.keyDown;
                do
                {
                    keyDownEventHandler = location;
                    _DSpreadEvents_KeyDownEventHandler value2 = (_DSpreadEvents_KeyDownEventHandler) Delegate.Remove(keyDownEventHandler, value);
                    // Unsubscribing a handler never added to keyDown costs one pass and leaves the
                    // field pointing at the very same delegate it held.
                    location = Interlocked.CompareExchange<_DSpreadEvents_KeyDownEventHandler>(ref this.keyDown, value2, keyDownEventHandler);
                }
                while (location != keyDownEventHandler);
            }
        }

        /// <summary>
        /// Distinct from Control.KeyPress inherited through AxHost; its chain lives in keyPress and
        /// its handlers use _DSpreadEvents_KeyPressEventHandler.
        /// </summary>
        public event _DSpreadEvents_KeyPressEventHandler KeyPressEvent
        {
            add
            {
                _DSpreadEvents_KeyPressEventHandler keyPressEventHandler;
                _DSpreadEvents_KeyPressEventHandler location = this.keyPress;
                do
                {
                    keyPressEventHandler = location;
                    _DSpreadEvents_KeyPressEventHandler value2 = (_DSpreadEvents_KeyPressEventHandler) Delegate.Combine(keyPressEventHandler, value);
                    // Under heavy contention a pass can fail repeatedly, but each failure means
                    // another writer's exchange on keyPress succeeded, so the writers as a group
                    // keep making progress.
                    location = Interlocked.CompareExchange<_DSpreadEvents_KeyPressEventHandler>(ref this.keyPress, value2, keyPressEventHandler);
                }
                while (location != keyPressEventHandler);
            }
            remove
            {
                _DSpreadEvents_KeyPressEventHandler keyPressEventHandler;
                _DSpreadEvents_KeyPressEventHandler location = this.keyPress;
                do
                {
                    keyPressEventHandler = location;
                    // Example with two removers: keyPress is [A,B], one thread removes A while
                    // another removes B. Both snapshot [A,B]; the first to swap leaves [B] or [A],
                    // the other retries on that value, and the field ends as null either way.
                    _DSpreadEvents_KeyPressEventHandler value2 = (_DSpreadEvents_KeyPressEventHandler) Delegate.Remove(keyPressEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_KeyPressEventHandler>(ref this.keyPress, value2, keyPressEventHandler);
                }
                while (location != keyPressEventHandler);
            }
        }

        /// <summary>
        /// An add and a remove of the same handler racing on keyUp take effect in the order their
        /// exchanges land; if the remove lands first it finds nothing, and the add then leaves the
        /// handler subscribed.
        /// </summary>
        public event _DSpreadEvents_KeyUpEventHandler KeyUpEvent
        {
            add
            {
                _DSpreadEvents_KeyUpEventHandler keyUpEventHandler;
                _DSpreadEvents_KeyUpEventHandler location = this.keyUp;
                do
                {
                    keyUpEventHandler = location;
                    _DSpreadEvents_KeyUpEventHandler value2 = (_DSpreadEvents_KeyUpEventHandler) Delegate.Combine(keyUpEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_KeyUpEventHandler>(ref this.keyUp, value2, keyUpEventHandler);
                }
                while (location != keyUpEventHandler);
            }
            remove
            {
                _DSpreadEvents_KeyUpEventHandler keyUpEventHandler;
                _DSpreadEvents_KeyUpEventHandler location = this.keyUp;
                do
                {
                    keyUpEventHandler = location;
                    _DSpreadEvents_KeyUpEventHandler value2 = (_DSpreadEvents_KeyUpEventHandler) Delegate.Remove(keyUpEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_KeyUpEventHandler>(ref this.keyUp, value2, keyUpEventHandler);
                }
                while (location != keyUpEventHandler);
            }
        }

        /// <summary>
        /// Separate from the inherited Control.MouseDown; its chain is kept in mouseDown.
        /// </summary>
        public event _DSpreadEvents_MouseDownEventHandler MouseDownEvent
        {
            add
            {
                _DSpreadEvents_MouseDownEventHandler mouseDownEventHandler;
                _DSpreadEvents_MouseDownEventHandler location = this.mouseDown;
                do
                {
                    mouseDownEventHandler = location;
                    // Combine throws ArgumentException when its operands' delegate types differ;
                    // here both are statically _DSpreadEvents_MouseDownEventHandler, so that case
                    // cannot arise.
                    _DSpreadEvents_MouseDownEventHandler value2 = (_DSpreadEvents_MouseDownEventHandler) Delegate.Combine(mouseDownEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_MouseDownEventHandler>(ref this.mouseDown, value2, mouseDownEventHandler);
                }
                while (location != mouseDownEventHandler);
            }
            remove
            {
                _DSpreadEvents_MouseDownEventHandler mouseDownEventHandler;
                _DSpreadEvents_MouseDownEventHandler location = this.mouseDown;
                do
                {
                    mouseDownEventHandler = location;
                    _DSpreadEvents_MouseDownEventHandler value2 = (_DSpreadEvents_MouseDownEventHandler) Delegate.Remove(mouseDownEventHandler, value);
                    // On success the returned value is the snapshot object itself, so the loop
                    // condition is met and no second pass occurs.
                    location = Interlocked.CompareExchange<_DSpreadEvents_MouseDownEventHandler>(ref this.mouseDown, value2, mouseDownEventHandler);
                }
                while (location != mouseDownEventHandler);
            }
        }

        /// <summary>
        /// The lock-free accessors let handlers be added to and removed from mouseMove from any
        /// thread without taking a lock.
        /// </summary>
        public event _DSpreadEvents_MouseMoveEventHandler MouseMoveEvent
        {
            add
            {
                _DSpreadEvents_MouseMoveEventHandler mouseMoveEventHandler;
                _DSpreadEvents_MouseMoveEventHandler location = this.mouseMove;
                do
                {
                    mouseMoveEventHandler = location;
                    // Each add allocates a new invocation list holding all current handlers plus
                    // value, so the cost of a subscription grows with the number already on
                    // mouseMove.
                    _DSpreadEvents_MouseMoveEventHandler value2 = (_DSpreadEvents_MouseMoveEventHandler) Delegate.Combine(mouseMoveEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_MouseMoveEventHandler>(ref this.mouseMove, value2, mouseMoveEventHandler);
                }
                while (location != mouseMoveEventHandler);
            }
            remove
            {
                _DSpreadEvents_MouseMoveEventHandler mouseMoveEventHandler;
                _DSpreadEvents_MouseMoveEventHandler location = this.mouseMove;
                do
                {
                    mouseMoveEventHandler = location;
                    // Remove matches entries by target and method rather than by delegate object,
                    // so a new delegate made from the same instance method of the same object
                    // removes the earlier subscription.
                    _DSpreadEvents_MouseMoveEventHandler value2 = (_DSpreadEvents_MouseMoveEventHandler) Delegate.Remove(mouseMoveEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_MouseMoveEventHandler>(ref this.mouseMove, value2, mouseMoveEventHandler);
                }
                while (location != mouseMoveEventHandler);
            }
        }

        /// <summary>
        /// Separate from the inherited Control.MouseUp; its chain is held in mouseUp.
        /// </summary>
        public event _DSpreadEvents_MouseUpEventHandler MouseUpEvent
        {
            add
            {
                _DSpreadEvents_MouseUpEventHandler mouseUpEventHandler;
                _DSpreadEvents_MouseUpEventHandler location = this.mouseUp;
                do
                {
                    mouseUpEventHandler = location;
                    // Order holds across retries: the rebuilt chain always has value at its end,
                    // after whatever other writers added first.
                    _DSpreadEvents_MouseUpEventHandler value2 = (_DSpreadEvents_MouseUpEventHandler) Delegate.Combine(mouseUpEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_MouseUpEventHandler>(ref this.mouseUp, value2, mouseUpEventHandler);
                }
                while (location != mouseUpEventHandler);
            }
            remove
            {
                _DSpreadEvents_MouseUpEventHandler mouseUpEventHandler;
                _DSpreadEvents_MouseUpEventHandler location = this.mouseUp;
                do
                {
                    mouseUpEventHandler = location;
                    // A removal keeps the remaining handlers in their original relative order;
                    // only the matched entries are cut out.
                    _DSpreadEvents_MouseUpEventHandler value2 = (_DSpreadEvents_MouseUpEventHandler) Delegate.Remove(mouseUpEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_MouseUpEventHandler>(ref this.mouseUp, value2, mouseUpEventHandler);
                }
                while (location != mouseUpEventHandler);
            }
        }

        /// <summary>
        /// The loop's only exit is a successful exchange, so an add returns only once value is part
        /// of the chain published in scriptCustomFunction.
        /// </summary>
        public event _DSpreadEvents_ScriptCustomFunctionEventHandler ScriptCustomFunction
        {
            add
            {
                _DSpreadEvents_ScriptCustomFunctionEventHandler scriptCustomFunctionEventHandler;
                _DSpreadEvents_ScriptCustomFunctionEventHandler location = this.scriptCustomFunction;
                do
                {
                    scriptCustomFunctionEventHandler = location;
                    // Example: scriptCustomFunction holds [P,Q]; adding R builds [P,Q,R], and
                    // adding P again builds [P,Q,P], since Combine does not look for existing
                    // entries.
                    _DSpreadEvents_ScriptCustomFunctionEventHandler value2 = (_DSpreadEvents_ScriptCustomFunctionEventHandler) Delegate.Combine(scriptCustomFunctionEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptCustomFunctionEventHandler>(ref this.scriptCustomFunction, value2, scriptCustomFunctionEventHandler);
                }
                while (location != scriptCustomFunctionEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptCustomFunctionEventHandler scriptCustomFunctionEventHandler;
                _DSpreadEvents_ScriptCustomFunctionEventHandler location = this.scriptCustomFunction;
                do
                {
                    scriptCustomFunctionEventHandler = location;
                    // Example: from [P,Q,P] removing P drops the last P and gives [P,Q]; a second
                    // removal of P gives [Q].
                    _DSpreadEvents_ScriptCustomFunctionEventHandler value2 = (_DSpreadEvents_ScriptCustomFunctionEventHandler) Delegate.Remove(scriptCustomFunctionEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptCustomFunctionEventHandler>(ref this.scriptCustomFunction, value2, scriptCustomFunctionEventHandler);
                }
                while (location != scriptCustomFunctionEventHandler);
            }
        }

        /// <summary>
        /// The remove accessor also returns only after a successful exchange on scriptDataFill,
        /// even when nothing was removed.
        /// </summary>
        public event _DSpreadEvents_ScriptDataFillEventHandler ScriptDataFill
        {
            add
            {
                _DSpreadEvents_ScriptDataFillEventHandler scriptDataFillEventHandler;
                _DSpreadEvents_ScriptDataFillEventHandler location = this.scriptDataFill;
                do
                {
                    scriptDataFillEventHandler = location;
                    // With a null value Combine returns the snapshot unchanged, so subscribing
                    // null leaves scriptDataFill as it was after one pass.
                    _DSpreadEvents_ScriptDataFillEventHandler value2 = (_DSpreadEvents_ScriptDataFillEventHandler) Delegate.Combine(scriptDataFillEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptDataFillEventHandler>(ref this.scriptDataFill, value2, scriptDataFillEventHandler);
                }
                while (location != scriptDataFillEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptDataFillEventHandler scriptDataFillEventHandler;
                _DSpreadEvents_ScriptDataFillEventHandler location = this.scriptDataFill;
                do
                {
                    scriptDataFillEventHandler = location;
                    _DSpreadEvents_ScriptDataFillEventHandler value2 = (_DSpreadEvents_ScriptDataFillEventHandler) Delegate.Remove(scriptDataFillEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptDataFillEventHandler>(ref this.scriptDataFill, value2, scriptDataFillEventHandler);
                }
                while (location != scriptDataFillEventHandler);
            }
        }

        /// <summary>
        /// A delegate holds a strong reference to its target, so a subscriber's object stays
        /// reachable through scriptDragDropBlock until its handler is removed.
        /// </summary>
        public event _DSpreadEvents_ScriptDragDropBlockEventHandler ScriptDragDropBlock
        {
            add
            {
                _DSpreadEvents_ScriptDragDropBlockEventHandler scriptDragDropBlockEventHandler;
                _DSpreadEvents_ScriptDragDropBlockEventHandler location = this.scriptDragDropBlock;
                do
                {
                    scriptDragDropBlockEventHandler = location;
                    _DSpreadEvents_ScriptDragDropBlockEventHandler value2 = (_DSpreadEvents_ScriptDragDropBlockEventHandler) Delegate.Combine(scriptDragDropBlockEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptDragDropBlockEventHandler>(ref this.scriptDragDropBlock, value2, scriptDragDropBlockEventHandler);
                }
                while (location != scriptDragDropBlockEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptDragDropBlockEventHandler scriptDragDropBlockEventHandler;
                _DSpreadEvents_ScriptDragDropBlockEventHandler location = this.scriptDragDropBlock;
                do
                {
                    scriptDragDropBlockEventHandler = location;
                    _DSpreadEvents_ScriptDragDropBlockEventHandler value2 = (_DSpreadEvents_ScriptDragDropBlockEventHandler) Delegate.Remove(scriptDragDropBlockEventHandler, value);
                    // The comparand is the snapshot variable, not a fresh read of the field; with
                    // a fresh read, a change made after Remove ran would be overwritten by a chain
                    // built without it.
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptDragDropBlockEventHandler>(ref this.scriptDragDropBlock, value2, scriptDragDropBlockEventHandler);
                }
                while (location != scriptDragDropBlockEventHandler);
            }
        }

        /// <summary>
        /// Nothing is validated on add, so any handler of the delegate type, including one already
        /// in scriptLeaveCell, is accepted.
        /// </summary>
        public event _DSpreadEvents_ScriptLeaveCellEventHandler ScriptLeaveCell
        {
            add
            {
                _DSpreadEvents_ScriptLeaveCellEventHandler scriptLeaveCellEventHandler;
                _DSpreadEvents_ScriptLeaveCellEventHandler location = this.scriptLeaveCell;
                do
                {
                    scriptLeaveCellEventHandler = location;
                    _DSpreadEvents_ScriptLeaveCellEventHandler value2 = (_DSpreadEvents_ScriptLeaveCellEventHandler) Delegate.Combine(scriptLeaveCellEventHandler, value);
                    // The generic overload of CompareExchange keeps the field's exact delegate
                    // type, so the returned value needs no cast from object.
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptLeaveCellEventHandler>(ref this.scriptLeaveCell, value2, scriptLeaveCellEventHandler);
                }
                while (location != scriptLeaveCellEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptLeaveCellEventHandler scriptLeaveCellEventHandler;
                _DSpreadEvents_ScriptLeaveCellEventHandler location = this.scriptLeaveCell;
                do
                {
                    scriptLeaveCellEventHandler = location;
                    _DSpreadEvents_ScriptLeaveCellEventHandler value2 = (_DSpreadEvents_ScriptLeaveCellEventHandler) Delegate.Remove(scriptLeaveCellEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptLeaveCellEventHandler>(ref this.scriptLeaveCell, value2, scriptLeaveCellEventHandler);
                }
                while (location != scriptLeaveCellEventHandler);
            }
        }

        /// <summary>
        /// Only the reference held in scriptLeaveRow changes; delegate objects already handed out
        /// are never modified.
        /// </summary>
        public event _DSpreadEvents_ScriptLeaveRowEventHandler ScriptLeaveRow
        {
            add
            {
                _DSpreadEvents_ScriptLeaveRowEventHandler scriptLeaveRowEventHandler;
                _DSpreadEvents_ScriptLeaveRowEventHandler location = this.scriptLeaveRow;
                do
                {
                    scriptLeaveRowEventHandler = location;
                    // Example with three concurrent adders to an empty scriptLeaveRow: one
                    // exchange succeeds per round, so the last may take three passes, and the
                    // final chain holds all three in the order their exchanges landed.
                    _DSpreadEvents_ScriptLeaveRowEventHandler value2 = (_DSpreadEvents_ScriptLeaveRowEventHandler) Delegate.Combine(scriptLeaveRowEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptLeaveRowEventHandler>(ref this.scriptLeaveRow, value2, scriptLeaveRowEventHandler);
                }
                while (location != scriptLeaveRowEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptLeaveRowEventHandler scriptLeaveRowEventHandler;
                _DSpreadEvents_ScriptLeaveRowEventHandler location = this.scriptLeaveRow;
                do
                {
                    scriptLeaveRowEventHandler = location;
                    _DSpreadEvents_ScriptLeaveRowEventHandler value2 = (_DSpreadEvents_ScriptLeaveRowEventHandler) Delegate.Remove(scriptLeaveRowEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptLeaveRowEventHandler>(ref this.scriptLeaveRow, value2, scriptLeaveRowEventHandler);
                }
                while (location != scriptLeaveRowEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptPrintAbortEventHandler ScriptPrintAbort
        {
            add
            {
                _DSpreadEvents_ScriptPrintAbortEventHandler scriptPrintAbortEventHandler;
                _DSpreadEvents_ScriptPrintAbortEventHandler location = this.scriptPrintAbort;
                do
                {
                    scriptPrintAbortEventHandler = location;
                    _DSpreadEvents_ScriptPrintAbortEventHandler value2 = (_DSpreadEvents_ScriptPrintAbortEventHandler) Delegate.Combine(scriptPrintAbortEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptPrintAbortEventHandler>(ref this.scriptPrintAbort, value2, scriptPrintAbortEventHandler);
                }
                while (location != scriptPrintAbortEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptPrintAbortEventHandler scriptPrintAbortEventHandler;
                _DSpreadEvents_ScriptPrintAbortEventHandler location = this.scriptPrintAbort;
                do
                {
                    scriptPrintAbortEventHandler = location;
                    // Remove on a single-entry chain whose handler differs from value leaves the
                    // chain as is: [P] minus Q is still [P].
                    _DSpreadEvents_ScriptPrintAbortEventHandler value2 = (_DSpreadEvents_ScriptPrintAbortEventHandler) Delegate.Remove(scriptPrintAbortEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptPrintAbortEventHandler>(ref this.scriptPrintAbort, value2, scriptPrintAbortEventHandler);
                }
                while (location != scriptPrintAbortEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptQueryAdvanceEventHandler ScriptQueryAdvance
        {
            add
            {
                _DSpreadEvents_ScriptQueryAdvanceEventHandler scriptQueryAdvanceEventHandler;
                _DSpreadEvents_ScriptQueryAdvanceEventHandler location = this.scriptQueryAdvance;
                do
                {
                    scriptQueryAdvanceEventHandler = location;
                    // Example: two threads each adding the same handler H to an empty
                    // scriptQueryAdvance end with [H,H], because each retry appends again to
                    // whatever is current.
                    _DSpreadEvents_ScriptQueryAdvanceEventHandler value2 = (_DSpreadEvents_ScriptQueryAdvanceEventHandler) Delegate.Combine(scriptQueryAdvanceEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptQueryAdvanceEventHandler>(ref this.scriptQueryAdvance, value2, scriptQueryAdvanceEventHandler);
                }
                while (location != scriptQueryAdvanceEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptQueryAdvanceEventHandler scriptQueryAdvanceEventHandler;
                _DSpreadEvents_ScriptQueryAdvanceEventHandler location = this.scriptQueryAdvance;
                do
                {
                    scriptQueryAdvanceEventHandler = location;
                    _DSpreadEvents_ScriptQueryAdvanceEventHandler value2 = (_DSpreadEvents_ScriptQueryAdvanceEventHandler) Delegate.Remove(scriptQueryAdvanceEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptQueryAdvanceEventHandler>(ref this.scriptQueryAdvance, value2, scriptQueryAdvanceEventHandler);
                }
                while (location != scriptQueryAdvanceEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptQueryDataEventHandler ScriptQueryData
        {
            add
            {
                _DSpreadEvents_ScriptQueryDataEventHandler scriptQueryDataEventHandler;
                _DSpreadEvents_ScriptQueryDataEventHandler location = this.scriptQueryData;
                do
                {
                    scriptQueryDataEventHandler = location;
                    _DSpreadEvents_ScriptQueryDataEventHandler value2 = (_DSpreadEvents_ScriptQueryDataEventHandler) Delegate.Combine(scriptQueryDataEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptQueryDataEventHandler>(ref this.scriptQueryData, value2, scriptQueryDataEventHandler);
                }
                while (location != scriptQueryDataEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptQueryDataEventHandler scriptQueryDataEventHandler;
                // When a remove and an add race on scriptQueryData, the remove sees the added
                // handler only if the add's exchange landed before the remove's read or retry.
                _DSpreadEvents_ScriptQueryDataEventHandler location = this.scriptQueryData;
                do
                {
                    scriptQueryDataEventHandler = location;
                    _DSpreadEvents_ScriptQueryDataEventHandler value2 = (_DSpreadEvents_ScriptQueryDataEventHandler) Delegate.Remove(scriptQueryDataEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptQueryDataEventHandler>(ref this.scriptQueryData, value2, scriptQueryDataEventHandler);
                }
                while (location != scriptQueryDataEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptPrintMsgBoxEventHandler ScriptPrintMsgBox
        {
            add
            {
                _DSpreadEvents_ScriptPrintMsgBoxEventHandler scriptPrintMsgBoxEventHandler;
                _DSpreadEvents_ScriptPrintMsgBoxEventHandler location = this.scriptPrintMsgBox;
                do
                {
                    scriptPrintMsgBoxEventHandler = location;
                    // For a chain of n handlers Combine builds a new list of n plus value's
                    // entries, so [A,B,C] plus D becomes a fresh four-entry list while [A,B,C]
                    // stays intact for its readers.
                    _DSpreadEvents_ScriptPrintMsgBoxEventHandler value2 = (_DSpreadEvents_ScriptPrintMsgBoxEventHandler) Delegate.Combine(scriptPrintMsgBoxEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptPrintMsgBoxEventHandler>(ref this.scriptPrintMsgBox, value2, scriptPrintMsgBoxEventHandler);
                }
                while (location != scriptPrintMsgBoxEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptPrintMsgBoxEventHandler scriptPrintMsgBoxEventHandler;
                _DSpreadEvents_ScriptPrintMsgBoxEventHandler location = this.scriptPrintMsgBox;
                do
                {
                    scriptPrintMsgBoxEventHandler = location;
                    _DSpreadEvents_ScriptPrintMsgBoxEventHandler value2 = (_DSpreadEvents_ScriptPrintMsgBoxEventHandler) Delegate.Remove(scriptPrintMsgBoxEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptPrintMsgBoxEventHandler>(ref this.scriptPrintMsgBox, value2, scriptPrintMsgBoxEventHandler);
                }
                while (location != scriptPrintMsgBoxEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptTextTipFetchEventHandler ScriptTextTipFetch
        {
            add
            {
                _DSpreadEvents_ScriptTextTipFetchEventHandler scriptTextTipFetchEventHandler;
                _DSpreadEvents_ScriptTextTipFetchEventHandler location = this.scriptTextTipFetch;
                do
                {
                    scriptTextTipFetchEventHandler = location;
                    _DSpreadEvents_ScriptTextTipFetchEventHandler value2 = (_DSpreadEvents_ScriptTextTipFetchEventHandler) Delegate.Combine(scriptTextTipFetchEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptTextTipFetchEventHandler>(ref this.scriptTextTipFetch, value2, scriptTextTipFetchEventHandler);
                }
                while (location != scriptTextTipFetchEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptTextTipFetchEventHandler scriptTextTipFetchEventHandler;
                _DSpreadEvents_ScriptTextTipFetchEventHandler location = this.scriptTextTipFetch;
                do
                {
                    scriptTextTipFetchEventHandler = location;
                    // Example: scriptTextTipFetch holds [T,U,T,U]; removing the multicast [T,U]
                    // cuts the last matching run and leaves [T,U].
                    _DSpreadEvents_ScriptTextTipFetchEventHandler value2 = (_DSpreadEvents_ScriptTextTipFetchEventHandler) Delegate.Remove(scriptTextTipFetchEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptTextTipFetchEventHandler>(ref this.scriptTextTipFetch, value2, scriptTextTipFetchEventHandler);
                }
                while (location != scriptTextTipFetchEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptOLECompleteDragEventHandler ScriptOLECompleteDrag
        {
            add
            {
                _DSpreadEvents_ScriptOLECompleteDragEventHandler scriptOLECompleteDragEventHandler;
                _DSpreadEvents_ScriptOLECompleteDragEventHandler location = this.scriptOLECompleteDrag;
                do
                {
                    scriptOLECompleteDragEventHandler = location;
                    _DSpreadEvents_ScriptOLECompleteDragEventHandler value2 = (_DSpreadEvents_ScriptOLECompleteDragEventHandler) Delegate.Combine(scriptOLECompleteDragEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLECompleteDragEventHandler>(ref this.scriptOLECompleteDrag, value2, scriptOLECompleteDragEventHandler);
                }
                while (location != scriptOLECompleteDragEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptOLECompleteDragEventHandler scriptOLECompleteDragEventHandler;
                _DSpreadEvents_ScriptOLECompleteDragEventHandler location = this.scriptOLECompleteDrag;
                do
                {
                    scriptOLECompleteDragEventHandler = location;
                    _DSpreadEvents_ScriptOLECompleteDragEventHandler value2 = (_DSpreadEvents_ScriptOLECompleteDragEventHandler) Delegate.Remove(scriptOLECompleteDragEventHandler, value);
                    // CompareExchange reports success only through the value it returns, which is
                    // why the loop condition compares that value with the snapshot using the
                    // delegate inequality operator.
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLECompleteDragEventHandler>(ref this.scriptOLECompleteDrag, value2, scriptOLECompleteDragEventHandler);
                }
                while (location != scriptOLECompleteDragEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptOLEDragDropEventHandler ScriptOLEDragDrop
        {
            add
            {
                _DSpreadEvents_ScriptOLEDragDropEventHandler scriptOLEDragDropEventHandler;
                _DSpreadEvents_ScriptOLEDragDropEventHandler location = this.scriptOLEDragDrop;
                do
                {
                    scriptOLEDragDropEventHandler = location;
                    // Combining onto a null snapshot returns value itself rather than a copy, so
                    // the first subscriber's delegate object becomes the field's value directly.
                    _DSpreadEvents_ScriptOLEDragDropEventHandler value2 = (_DSpreadEvents_ScriptOLEDragDropEventHandler) Delegate.Combine(scriptOLEDragDropEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLEDragDropEventHandler>(ref this.scriptOLEDragDrop, value2, scriptOLEDragDropEventHandler);
                }
                while (location != scriptOLEDragDropEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptOLEDragDropEventHandler scriptOLEDragDropEventHandler;
                _DSpreadEvents_ScriptOLEDragDropEventHandler location = this.scriptOLEDragDrop;
                do
                {
                    scriptOLEDragDropEventHandler = location;
                    _DSpreadEvents_ScriptOLEDragDropEventHandler value2 = (_DSpreadEvents_ScriptOLEDragDropEventHandler) Delegate.Remove(scriptOLEDragDropEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLEDragDropEventHandler>(ref this.scriptOLEDragDrop, value2, scriptOLEDragDropEventHandler);
                }
                while (location != scriptOLEDragDropEventHandler);
            }
        }

        public event _DSpreadEvents_ScriptOLEDragOverEventHandler ScriptOLEDragOver
        {
            add
            {
                _DSpreadEvents_ScriptOLEDragOverEventHandler scriptOLEDragOverEventHandler;
                _DSpreadEvents_ScriptOLEDragOverEventHandler location = this.scriptOLEDragOver;
                do
                {
                    scriptOLEDragOverEventHandler = location;
                    _DSpreadEvents_ScriptOLEDragOverEventHandler value2 = (_DSpreadEvents_ScriptOLEDragOverEventHandler) Delegate.Combine(scriptOLEDragOverEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLEDragOverEventHandler>(ref this.scriptOLEDragOver, value2, scriptOLEDragOverEventHandler);
                }
                while (location != scriptOLEDragOverEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptOLEDragOverEventHandler scriptOLEDragOverEventHandler;
                _DSpreadEvents_ScriptOLEDragOverEventHandler location = this.scriptOLEDragOver;
                do
                {
                    scriptOLEDragOverEventHandler = location;
                    // When Remove empties the chain value2 is null, and storing null is what marks
                    // scriptOLEDragOver as having no subscribers.
                    _DSpreadEvents_ScriptOLEDragOverEventHandler value2 = (_DSpreadEvents_ScriptOLEDragOverEventHandler) Delegate.Remove(scriptOLEDragOverEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLEDragOverEventHandler>(ref this.scriptOLEDragOver, value2, scriptOLEDragOverEventHandler);
                }
                while (location != scriptOLEDragOverEventHandler);
            }
        }

        /// <summary>
        /// Its field scriptOLEGiveFeedback is separate from oleGiveFeedback used by
        /// OLEGiveFeedback, so subscribing to one of these similarly named events does not
        /// subscribe to the other.
        /// </summary>
        public event _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler ScriptOLEGiveFeedback
        {
            add
            {
                _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler scriptOLEGiveFeedbackEventHandler;
                _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler location = this.scriptOLEGiveFeedback;
                do
                {
                    scriptOLEGiveFeedbackEventHandler = location;
                    _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler value2 = (_DSpreadEvents_ScriptOLEGiveFeedbackEventHandler) Delegate.Combine(scriptOLEGiveFeedbackEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLEGiveFeedbackEventHandler>(ref this.scriptOLEGiveFeedback, value2, scriptOLEGiveFeedbackEventHandler);
                }
                while (location != scriptOLEGiveFeedbackEventHandler);
            }
            remove
            {
                _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler scriptOLEGiveFeedbackEventHandler;
                _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler location = this.scriptOLEGiveFeedback;
                do
                {
                    scriptOLEGiveFeedbackEventHandler = location;
                    // Example of a contended removal: scriptOLEGiveFeedback holds [A,B]; one
                    // thread removes B while another adds C. If the add lands first the field is
                    // [A,B,C], the removal's exchange fails, and its retry removes B from that
                    // chain to leave [A,C].
                    _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler value2 = (_DSpreadEvents_ScriptOLEGiveFeedbackEventHandler) Delegate.Remove(scriptOLEGiveFeedbackEventHandler, value);
                    location = Interlocked.CompareExchange<_DSpreadEvents_ScriptOLEGiveFeedbackEventHandler>(ref this.scriptOLEGiveFeedback, value2, scriptOLEGiveFeedbackEventHandler);
                }
                while (location != scriptOLEGiveFeedbackEventHandler);
            }
        }
    }
}
