/*
 * Base state holding one BookFlip; its turn-left, turn-right and unstick methods do nothing unless
 * a subclass overrides them.
 */
using UnityEngine;
using PelveTec.States;

public class BookState : State {

    protected BookFlip _parentBook;

    public BookState(BookFlip parentBook_)
    {
        _parentBook = parentBook_;
    }

    public virtual void TurnRight(bool autoUnstuck, bool autoFlip)
    {

    }

    public virtual void TurnLeft(bool autoUnstuck, bool autoFlip)
    {

    }

    public virtual void UnStuck()
    {
    }
}
