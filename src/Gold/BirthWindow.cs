/*
 * Collects a birth year and month, checks each as it is entered, asks the user to confirm, then
 * sends them to the server as a "year-month" string. inputState_ holds one bit per valid field,
 * and the OK button is enabled only when both bits are set. A valid year re-checks the month,
 * because the latest allowed month depends on whether the year is the current one. After a
 * successful send the window closes and calls the action given through ShowGoldWindow.
 */
using Home;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Gold
{
    public class BirthWindow : WindowBase
    {
        /// <summary>
        /// Bit flags for inputState_; when both are set the value is 3 and the OK button is
        /// enabled.
        /// </summary>
        const short YearInput = 1 << 0;
        const short MonthInput = 1 << 1;

		[SerializeField]
		GameObject conformField_;

		[SerializeField]
		GameObject inputField_;

		[SerializeField]
		Button inputOKButton_;

		[SerializeField]
		Text conformYearText_;

		[SerializeField]
		Text conformMonthText_;

		[SerializeField]
		InputField inputYearText_;

		[SerializeField]
		InputField inputMonthText_;

        short inputState_;

        enum Mode
        {
            Input,
            Conform,
        }

        Action showGoldWindow_;
        public Action ShowGoldWindow
        {
            set { showGoldWindow_ = value; }
        }

        private bool YearInputOK()
        {
            return (inputState_ & YearInput) != 0;
        }

        private bool MonthInputOK()
        {
            return (inputState_ & MonthInput) != 0;
        }

        /// <summary>
        /// Every showing starts in input mode with all fields empty and neither valid bit set.
        /// </summary>
        protected override void ShowCalledTask()
        {
            SetMode(Mode.Input);
            inputYearText_.text = string.Empty;
            inputMonthText_.text = string.Empty;
            conformYearText_.text = string.Empty;
            conformMonthText_.text = string.Empty;
            inputOKButton_.interactable = false;
            inputState_ = 0;
        }

        void InputButtonActive()
        {
            if(YearInputOK() && MonthInputOK())
            {
                inputOKButton_.interactable = true;
            }
            else
            {
                inputOKButton_.interactable = false;
            }
        }

        public void OnYearEditEnd(string text)
        {
            int birthYear = 0;
            // Text that cannot be parsed clears the bit but stays in the field as typed, unlike an
            // out-of-range number, which is erased.
            if(int.TryParse(text, out birthYear) == false)
            {
                inputState_ &= ~YearInput;
                InputButtonActive();
                return;
            }

            DateTime now = DateTime.Now;
            // The accepted range is 1900 through the current year, inclusive.
            if (1900 <= birthYear && birthYear <= now.Year)
            {
                inputState_ |= YearInput;

				// Re-checks the month already entered; an empty month field fails to parse and
				// clears the month bit.
				OnMonthEditEnd(inputMonthText_.text);
            }
            else
            {
                inputYearText_.text = string.Empty;
                inputState_ &= ~YearInput;
            }

            InputButtonActive();
        }

        public void OnMonthEditEnd(string text)
        {
            int birthMonth= 0;
            if (int.TryParse(text, out birthMonth) == false)
            {
                inputState_ &= ~MonthInput;
                InputButtonActive();
                return;
            }

            // Months run from 1 to 12, except in the current year, where the limit is the current
            // month. If it is now April, this year with month 5 is rejected and the month field is
            // cleared.
            int maxMonthNumber = 12;
            int birthYear = 0;
            if (int.TryParse(inputYearText_.text, out birthYear))
            {
                DateTime now = DateTime.Now;
                if (now.Year == birthYear)
                {
                    maxMonthNumber = now.Month;
                }
            }

            if (0 < birthMonth && birthMonth <= maxMonthNumber)
            {
                inputState_ |= MonthInput;
            }
            else
            {
				inputMonthText_.text = string.Empty;
                inputState_ &= ~MonthInput;
            }

            InputButtonActive();
        }

        /// <summary>
        /// The confirm panel shows the values entered; OnPushConformOK sends them from there.
        /// </summary>
        public void OnPushInputOK()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.REGISTRATION_BUTTON);
            conformYearText_.text = inputYearText_.text;
            conformMonthText_.text = inputMonthText_.text;
            SetMode(Mode.Conform);
        }

        public void OnPushConformOK()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.REGISTRATION_BUTTON);
            Birth.Request request = new Birth.Request();
            // The "{1, 2:D2}" format pads the month to two digits, so year "1990" and month "3"
            // give "1990-03".
            short monthNumber = Convert.ToInt16(conformMonthText_.text);
            string birth = string.Format("{0}-{1, 2:D2}", conformYearText_.text, monthNumber);
            request.SetBirth_(birth);
            // A new GUID is sent as the request token on each confirm.
            request.SetRequestToken_(Guid.NewGuid().ToString());
            beans.NetAPI.Instance.RunUserBirth(request, response => {
                // Stores the sent string, closes this window, then calls showGoldWindow_, which
                // throws if ShowGoldWindow was never set.
                ConnectionData.Instance.SetBirth(response, birth);
                this.Close();
                this.showGoldWindow_();
            });
        }

        public void OnPushConformCancel()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.CORRECTION_BUTTON);
            SetMode(Mode.Input);
        }

        void SetMode(Mode mode)
        {
            switch(mode)
            {
                case Mode.Input:
					inputField_.SetActive(true);
					conformField_.SetActive(false);
					break;
                case Mode.Conform:
					inputField_.SetActive(false);
					conformField_.SetActive(true);
					break;
            }
        }
    }
}
