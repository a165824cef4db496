/*
 * Runs bank-debit operations one at a time in push order, each on a TransactionState, and reports
 * back through optional per-item handlers. PushAction appends an item and, when the list was
 * empty, calls ProcessNext. ProcessNext takes the head item, skips it if it is cancelled, waits
 * while its condition is false, and otherwise calls the matching BankDebit operation. Each answer
 * arrives in OnActionComplete, which stores the returned transaction on the state, calls the
 * success handler and moves on. The running item stays at the head of itemQueue as currentItem
 * until it succeeds or is skipped as cancelled.
 */
using UnityEngine;
using System.Collections.Generic;

// TransactionQueue handles sequences of operations for BankDebit, ex.:
// GetTransaction - handle each transaction step separately
// Authorize
// Cancel
public class TransactionQueue : Singleton<TransactionQueue> 
{
    public enum QueueAction
    {
        GetTransaction,
        Authorize,
        Cancel,
    };

    /// <summary>
    /// One queued operation; its state object is shared with both handlers and receives the
    /// transaction returned by each successful call.
    /// </summary>
    public class QueueItem
    {
        public TransactionState state;
        public QueueAction action;

        /// <summary>
        /// Checked only when the item reaches the head; setting it on the item returned by
        /// PushAction skips the item without calling either handler, and once the item is running
        /// the flag has no effect.
        /// </summary>
        public bool cancelled;

        public System.Action<TransactionState> successHandler = null;
        public System.Action<TransactionState, Ixdalor.Error> errorHandler = null;
        /// <summary>
        /// Polled before the item starts; while it returns false the item waits at the head and
        /// blocks every item behind it.
        /// </summary>
        public System.Func<bool> waitForCondition = null;
    }

    // keeps current item active until its complete or error
    private QueueItem currentItem = null;
    /// <summary>
    /// True while the head item's waitForCondition has returned false, so that Update retries
    /// ProcessNext.
    /// </summary>
    private bool retry = false;    
    // pending items for server operations
    private List<QueueItem> itemQueue = new List<QueueItem>();

    /// <summary>
    /// Drops pending items without calling their handlers; a callback still in flight for a dropped
    /// item is then ignored.
    /// </summary>
    public void Reset()
    {
        currentItem = null;
        retry = false;
        itemQueue = new List<QueueItem>();
    }

    // pass a populated queue item
    public QueueItem PushAction(TransactionState state,
                                QueueAction action,
                                System.Action<TransactionState> successHandler = null,
                                System.Action<TransactionState, Ixdalor.Error> errorHandler = null,
                                System.Func<bool> waitForCondition = null)
    {
        QueueItem item = new QueueItem();
        item.state = state;
        item.action = action;
        item.successHandler = successHandler;
        item.errorHandler = errorHandler;
        item.waitForCondition = waitForCondition;

        Log.Debug("TransactionQueue::PushAction action:" + action.ToString() + "   type:" + state.type);
        
        // add it to the queue
        itemQueue.Add(item);

        // start processing the queue if its not happening.
        if (itemQueue.Count == 1)
        {
            // Count is 1 only when nothing was pending; a running or waiting item stays in the
            // list, so a push made during it only queues.
            Log.Debug("TransactionQueue::startup");
            ProcessNext();
        }

        return item;
    }

    void Update ()
    {
        // Retries only while the head item waits on its condition; currentItem is null then, so
        // the retry removes nothing.
        if (retry)
        {
            ProcessNext();
        }
    }

	// remove the finished item and run the next one in the queue
    protected void ProcessNext()
    {
        // currentItem is the item just finished or skipped, and removing it here is what advances
        // the queue.
        if (currentItem != null)
        {
            itemQueue.Remove(currentItem);
            currentItem = null;
        }

        if (itemQueue.Count > 0)
        {
            QueueItem item = itemQueue[0];

            if (item.cancelled)
            {
                // A cancelled head is made current only so that the recursive call removes it;
                // each cancelled item in a row adds one level of recursion.
                currentItem = item;
                retry = false;

                ProcessNext();
                return;
            }

            if (item.waitForCondition != null)
            {
                if (!item.waitForCondition())
                {
                    retry = true;
                    return;
                }
            }

            retry = false;

            // process the current item
            currentItem = item;
            
            switch (currentItem.action)
            {
                case QueueAction.Authorize:
                    Log.Debug("TransactionQueue::startAuthorizeTransaction action:" + currentItem.action.ToString() + "   type:" + currentItem.state.type);
                    // A transactionID of "non-premium" skips the server and completes at once with
                    // the existing transaction object, so OnActionComplete and the next item run
                    // inside this call.
                    if (currentItem.state.transactionID != "non-premium")
                    {
                        // The lambda captures item instead of reading currentItem later, so
                        // OnActionComplete can tell a stale answer from the current one.
                        Ixdalor.BankDebit.authorizeTransaction(currentItem.state.transactionObject, (status, e, transaction) => OnActionComplete(item, status, e, transaction));
                    }
                    else
                    {
                        OnActionComplete(item, Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, currentItem.state.transactionObject);
                    }
                    break;
                case QueueAction.Cancel:
                    Log.Debug("TransactionQueue::startCancelTransaction action:" + currentItem.action.ToString() + "   type:" + currentItem.state.type);
                    // Cancel has no non-premium branch and always goes to the server.
                    Ixdalor.BankDebit.cancelTransaction(currentItem.state.transactionObject, (status, e, transaction) => OnActionComplete(item, status, e, transaction));
                    break;
                case QueueAction.GetTransaction:
                    Log.Debug("TransactionQueue::startGetTransaction action:" + currentItem.action.ToString() + "   type:" + currentItem.state.type);
                    if (currentItem.state.transactionID != "non-premium")
                    {
                        Ixdalor.BankDebit.getTransaction(currentItem.state.transactionID, (status, e, transaction) => OnActionComplete(item, status, e, transaction));
                    }
                    else
                    {
                        OnActionComplete(item, Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, currentItem.state.transactionObject);
                    }
                    break;
                default:
                    Log.Error("Unsupported action in TransactionQueue: " + currentItem.action);
                    break;
            }
        }
        else
        {
            Log.Debug("TransactionQueue::stop - queue is empty");
        }
    }

    // handle getTransaction, authorizeTransaction and cancelTransaction callback
    private void OnActionComplete( QueueItem item, Ixdalor.SimpleAPIStatus status, Ixdalor.Error e, Ixdalor.Transaction transaction )
    {
        // An answer for an item that Reset dropped is not the current item's, so it changes nothing.
        if (item != currentItem)
        {
            return;
        }

        if ( status == Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess )
        {
            Log.Debug("TransactionQueue::actionCompleted action:" + currentItem.action.ToString() + "   type:" + currentItem.state.type);
            // The returned transaction replaces the state's object before the handler runs, so the
            // handler and later items on the same state see it.
            currentItem.state.transactionObject = transaction;

            if (currentItem.successHandler != null)
            {
                currentItem.successHandler(currentItem.state);
            }
            
            // The item is still in the list while the success handler runs, so a push from inside
            // the handler only queues and is then started by this call.
            ProcessNext();
        }
        else
        {
            // On error the item stays current and at the head, and ProcessNext is not called, so
            // the queue does not advance from this path.
            HandleIxdalorError(e);
        }
    }

    // Ixdalor handling
    private void HandleIxdalorError(Ixdalor.Error error)
    {
        Log.Debug("TransactionQueue::error action:" + currentItem.action.ToString() + "   type:" + currentItem.state.type);

        // if provided error handler callback then pass the errorHandler
        if (currentItem.errorHandler != null)
        {
            currentItem.errorHandler(currentItem.state, error);
        }
    }    
}
