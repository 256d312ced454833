/*
 * Displays one numbered bingo cell whose look follows a one-way state of Non, Hit or Bingo. Setup
 * binds a mission and resets the cell to Non. SetState swaps the active state object and the
 * number's font, and PlayAnimation starts the matching animator clip. Both check IgnoreStateList,
 * which is keyed by the current state and refuses any move back to an earlier state. Pressing the
 * cell passes its world position and the mission's clear-condition text to the callback given in
 * Setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Bingo
{
    public class BingoCell : MonoBehaviour
    {
        public enum State
        {
            Non,
            Hit,
            Bingo
        }

        [SerializeField]
        Text no_;

        [SerializeField]
        Animator animator_;

        [SerializeField]
        [SerializableDictionary]
        Utility.SerializableDictionary.BingoCellStateGameObjectDictionary bingoCellState_;

        /// <summary>
        /// Set true when PlayAnimation starts a clip and set false on every SetState call,
        /// including one that is refused; read through IsAnimation.
        /// </summary>
        [SerializeField]
        bool animation_;
        public bool IsAnimation
        {
            get { return animation_; }
        }

        [SerializeField]
        Font normalFont_;

        [SerializeField]
        Font hitFont_;

        Action<Vector3, string> onPushCellCallback_;

        State currentState_;
        /// <summary>
        /// Each row lists the states refused from that current state. For example, from Bingo both
        /// Non and Hit are refused, so SetState(Hit) after a bingo leaves the cell unchanged.
        /// </summary>
        Dictionary<State, State[]> IgnoreStateList = new Dictionary<State, State[]>()
        {
            {State.Non,         new State[]{} },
            {State.Hit,         new State[]{State.Non} },
            {State.Bingo,       new State[]{State.Non, State.Hit} }
        };

        /// <summary>
        /// Static, so one counter is shared by every cell and grows by one on each Setup call.
        /// </summary>
        static int count_ = 0;

        BingoMaster.Response.Bingo.Mission mission_;
        public void Setup(BingoMaster.Response.Bingo.Mission mission, Action<Vector3, string> onPushCellCallback)
        {
            mission_ = mission;
            no_.text = mission.GetNo_().ToString();
            // The GameObject name joins the mission number with the shared counter; for example,
            // number 7 set up when the counter is 3 is named "73".
            name = mission.GetNo_().ToString() + count_.ToString();
            animator_.enabled = false;
            SetState(State.Non);
            onPushCellCallback_ = onPushCellCallback;
            count_++;
        }

        public void PlayAnimation(State state)
        {
            if (IsIgnoreState(state))
            {
                return;
            }

            if (animator_ != null)
            {
                // Any state other than Hit, including Non, plays the "Bingo" clip. PlayAnimation
                // never changes currentState_; only SetState does.
                string triggerName = state == State.Hit
                    ? "Hit" : "Bingo";
                animator_.enabled = true;
                animator_.Play(triggerName);
                animation_ = true;
            }
        }

        public void SetState(State state)
        {
            animation_ = false;

            if (IsIgnoreState(state))
            {
                return;
            }

            currentState_ = state;

            // Only the entry keyed by the new state is shown and all others are hidden, so a state
            // with no entry leaves every object hidden.
            foreach(var key in bingoCellState_.Keys)
            {
                if(key == state)
                {
                    bingoCellState_[key].SetActive(true);
                }
                else
                {
                    bingoCellState_[key].SetActive(false);
                }
            }

            if(state == State.Non)
            {
                no_.font = normalFont_;
            }
            else
            {
                no_.font = hitFont_;
            }
        }

        bool IsIgnoreState(State state)
        {
            State[] ignoreList = IgnoreStateList[currentState_];

            foreach(var item in ignoreList)
            {
                if(item == state)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the opposite of IsIgnoreState, which tells callers whether SetState with this
        /// state would take effect.
        /// </summary>
        public bool IsChangeState(State state)
        {
            State[] ignoreList = IgnoreStateList[currentState_];

            foreach(var item in ignoreList)
            {
                if(item == state)
                {
                    return false;
                }
            }

            return true;
        }

        public void OnPushCell()
        {
            //オブジェクトの座標とミッションの達成条件を渡す
            string condition = BingoMissionString.GetMissionClearCondition(mission_);
            // The callback is assigned only in Setup, so pressing a cell that was never set up
            // throws here.
            onPushCellCallback_(transform.position, condition);
        }
    }
}
