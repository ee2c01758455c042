/*
 * Shows end-game credits one role at a time. Every ten seconds, while roles remain, it takes the
 * next role, localizes it, and writes its title and people into the first text box of a rotating
 * list. It then animates the fill of that box's parent Image in and later out. After each showing,
 * the role index advances and the used box moves to the back of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Ending
{
    public class Credits : MonoBehaviour
    {
        /// <summary>
        /// Serialized credit entry; when localizePeople is set, the people entries are treated as
        /// localization keys, otherwise the name is.
        /// </summary>
        [Serializable]
        public class Role
        {
            [SerializeField] protected string name;
            [SerializeField] protected bool localizePeople = false;
            [SerializeField] protected string[] people;
            
            public bool PeopleLocalized
            {
                get => localizePeople;
                set => localizePeople = value;
            }

            public string Name
            {
                get => name;
                set => name = value;
            }

            public string[] People
            {
                get => people;
                set => people = value;
            }
        }

        [SerializeField] private Text[] textBoxes;
        [SerializeField] private List<Role> roles;
        private List<Text> textBoxesList = new List<Text>();
        private Text _currentTextBox;
        private Role _currentRole;
        private int _currentRoleIndex = 0;


        private const string ColorPink = "#FF52D8";
        private const string ColorBlue = "#00D3FF";
        
        public List<Role> Roles
        {
            get => roles;
            set => roles = value;
        }

        void Start()
        {
            // A working copy of the serialized array, so ShuffleTextBoxCurrentToLast can reorder
            // it without touching textBoxes.
            textBoxesList = textBoxes.ToList();
            
            // Throttle passes a tick only after five seconds with no newer one, so with a
            // ten-second interval the fade-out, index increment and box rotation all happen about
            // five seconds after the fade-in starts.
            Observable.Interval(TimeSpan.FromSeconds(10.0))
                .Where(_ => roles.Count > _currentRoleIndex)
                .Do(_ => SetCurrentRoleData())
                .Do(_ => SetFirstTextAsCurrent())
                .Select(_ => GetCurrentRoleData())
                .Select(GetLocalizedRole)
                .Do(role => SetCurrentTextValues(role.Name, role.People))
                .Select(_ => GetCurrentMaskText())
                .Do(textBox => textBox.fillAmount = 0.0f)
                .Do(textBox => textBox.DOFillAmount(1.0f, 1.0f))
                .Throttle(TimeSpan.FromSeconds(5.0))
                .Do(textBox => textBox.DOFillAmount(0.0f, 1.0f))
                .Do(_ => AddRoleIndex())
                .Do(_ => ShuffleTextBoxCurrentToLast())
                .Subscribe()
                .AddTo(this);
        }

        /// <summary>
        /// Mutates and returns the stored Role, localizing either the people or the title but never
        /// both, with keys prefixed by cred_.
        /// </summary>
        private Role GetLocalizedRole(Role role)
        {
            if (role.PeopleLocalized)
            {
                var peopleList = new List<string>();
                role.People.ToList().ForEach(person =>
                {
                    peopleList.Add(LanguageManager.ins.Get("cred_" + person, ""));
                });

                role.People = peopleList.ToArray();
            }
            else
            {
                role.Name = LanguageManager.ins.Get("cred_" + role.Name, "");
            }

            return role;
        }

        private void SetFirstTextAsCurrent()
        {
            _currentTextBox = textBoxesList[0];
        }

        private Image GetCurrentMaskText()
        {
            return _currentTextBox.transform.parent.GetComponent<Image>();
        }

        private void SetCurrentTextValues(string roleName, string[] rolePeople)
        {
            _currentTextBox.text = roleName.WithColor(ColorPink).WithBold() + "\n" + string.Join("\n", rolePeople).WithColor(ColorBlue);
        }

        private void AddRoleIndex()
        {
            _currentRoleIndex++;
        }

        private void SetCurrentRoleData()
        {
            _currentRole = roles[_currentRoleIndex];
        }

        private void ShuffleTextBoxCurrentToLast()
        {
            // Rotation: with boxes [A, B, C], after A is used the list becomes [B, C, A], so the
            // next role goes to B.
            textBoxesList.Remove(_currentTextBox);
            textBoxesList.Add(_currentTextBox);
        }

        private Role GetCurrentRoleData()
        {
            return _currentRole;
        }
    }
}
