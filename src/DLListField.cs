/*
 * Drop-down style field whose stored integer value is an absolute index into the full choice list.
 * Two lists are involved: allChoices, the full list, and choices, a subset supplied through the
 * conChoices constraint; when conChoices is null the field counts as fixed and both lists are the
 * full one. AbsIndex, SelChoice and StrValue work on the full list, while Index and validation
 * work on the currently offered Choices, translating between the two by string lookup whenever the
 * lists differ. Copy carries a selection over from another list field, by position when both offer
 * the same choices, otherwise by matching the selected text.
 */
using System;
using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
internal class DLListField : DLField<int> , IListField
    {
        public DLListField()
        {
        }
        internal DLListField(string key, string label, bool applicable, bool editable, int index, string[] list)
            : base(key, label, applicable, editable)
        {
            // The starting index becomes both the current value and the default.
            this.ValueAccordingConstraint = this.Default = index;
            this.allChoices = list;
        }
        private string[] choices;
        private ConstraintLogic<string[]> conChoices;
        private string[] allChoices = new string[0];
        [Constraint("Choices")]
        public ConstraintLogic<string[]> ConChoices
        {
            get { return this.conChoices; }
            set { this.conChoices = value; }
        }

        /// <summary>
        /// With no full list there is nothing to check, so the field is valid. Otherwise the
        /// offered Index must fall inside Choices; for example AllChoices {A,B,C}, Choices {A,C}
        /// and AbsIndex 1 (B) give Index -1, so the field is invalid.
        /// </summary>
        public override bool ValidateConsInternal(INode self)
        {
            bool valid = false;
            DLListField list = self as DLListField;
            if (list.AllChoices == null || list.AllChoices.Length == 0)
            {
                return true;
            }
            int index = list.Index;
            if (index >= 0)
            {
                string[] chs = list.Choices;
                if (chs != null && index < chs.Length)
                {
                    valid = true;
                }
            }
            return valid;
        }

        /// <summary>
        /// Names the property that holds this field's main value, the absolute index.
        /// </summary>
        public override string MainValueProperty
        {
            get
            {
                return "AbsIndex";
            }
        }

        #region Implement of  IListField members
        public string[] Choices
        {
            get
            {
                // CallConstraint receives conChoices and a reference to the choices field on every
                // read; a fixed field then returns the full list instead.
                this.CallConstraint<string[]>(this.conChoices, ref this.choices);

                if (this.IsFixedChoices())
                {
                    return this.allChoices;
                }
                return this.choices;
            }
            set {
                // allow choices to be set to null
                this.choices = value;
            }
        }

        /// <summary>
        /// Returns the first position whose string equals value, or -1 when the array is null or
        /// holds no match; among duplicates only the first position is found.
        /// </summary>
        internal static int FindStringIdx(string value, string[] allChoices)
        {
            if (allChoices == null)
                return -1;
            int index = -1;
            for (int i = 0; i < allChoices.Length; i++)
            {
                if (allChoices[i] == value)
                {
                    index = i;
                    break;
                }
            }
           
            return index;
        }

        public int AbsIndex
        {
            get
            {
                 return this.ValueAccordingConstraint;
            }
            set
            {
                this.ValueAccordingConstraint = value;
            }
        }

        public override string StrValue
        {
            get
            {
                return this.SelChoice;
            }
        }

        #endregion

        #region Public Properties
        public string SelChoice
        {
            get
            {             
                int index = this.AbsIndex;
                string[] allCha = this.AllChoices;

                string value = string.Empty;
                // An index outside the full list, including -1, reads as the empty string.
                if (index >= 0 && index < allCha.Length)
                {
                    value = allCha[index];
                }
                return value;
            }
            set
            {
                string[] allCha = this.AllChoices;
                // A string that is not in the full list stores -1.
                this.AbsIndex = DLListField.FindStringIdx(value, allCha);
            }
        }
        /// <summary>
        /// When Choices differs from AllChoices in length or order, the selected string is looked
        /// up in Choices. For example, with AllChoices {A,B,C}, Choices {A,C} and AbsIndex 2,
        /// Index is 1. A selection missing from Choices gives -1.
        /// </summary>
        public int Index
        {
            get
            {
                if(this.IsFixedChoices())
                {
                    return this.AbsIndex;
                }

                bool differs = false;
                string[] chs = this.Choices;
                string[] all = this.AllChoices;
                // The lists are compared element by element only when Choices is non-null, both
                // have equal length and a full list was set; a null Choices or one of another
                // length counts as differing.
                if(null != chs && chs.Length == all.Length)
                {
                    if(null != this.allChoices
                        && this.allChoices.Length > 0
                        && null != this.conChoices)
                    {
                        for(int i = 0; i < chs.Length; ++i)
                        {
                            if(chs[i] != all[i])
                            {
                                differs = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    differs = true;
                }

                if(false == differs)
                {
                    return this.AbsIndex;
                }
                
                return DLListField.FindStringIdx(this.SelChoice, chs);
            }
            set
            {
                if(this.IsFixedChoices())
                {
                    this.AbsIndex = value;
                    return;
                }

                // Any negative index clears the selection to -1.
                if(value < 0)
                {
                    this.AbsIndex = -1;
                    return;
                }

                string[] chs = this.Choices;
                if (null != chs && value < chs.Length)
                {
                    bool differs = false;
                    string[] all = this.AllChoices;
                    if (chs.Length == all.Length)
                    {
                        if (null != this.allChoices
                            && this.allChoices.Length > 0
                            && null != this.conChoices)
                        {
                            for (int i = 0; i < chs.Length; ++i)
                            {
                                if (chs[i] != all[i])
                                {
                                    differs = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        differs = true;
                    }

                    // Translates an offered position into the full list: with AllChoices {A,B,C}
                    // and Choices {A,C}, setting Index 1 picks C and stores AbsIndex 2.
                    this.AbsIndex = differs ? DLListField.FindStringIdx(chs[value], this.AllChoices) : value;
                }
                else
                {
                    // A position beyond Choices, or a null Choices, is stored unchanged as the
                    // absolute index.
                    this.AbsIndex = value;
                }
            }
        }
        public string[] AllChoices
        {
            get
            {
                // With no full list set, the current Choices stand in, or an empty array when
                // those are empty too; the result is not stored in allChoices.
                if (this.IsAllChoicesNotInitialised())
                {
                    return this.ConstructAllChoicesIfItChoicesAreDymantic();
                }

               
                return allChoices;
            }
            set {
                allChoices = value; 
            }
        }
        #endregion

        #region private members

        /// <summary>
        /// Fixed means no choices constraint has been assigned.
        /// </summary>
        private bool IsFixedChoices()
        {
            if(null == this.conChoices)
                return true;
            return false;
        }

        private bool IsAllChoicesNotInitialised()
        {
            return null == this.allChoices || this.allChoices.Length == 0 ;
        }
        private string[] ConstructAllChoicesIfItChoicesAreDymantic()
        {

            string[] chs = this.Choices;
            if (null != chs && chs.Length > 0)
            {
                return chs;
            }
            return new string[] { };
        }

       
        #endregion

        public override IField Make()
        {
            return new DLListField();
        }

        public override IDictionary<string, object> ComparablePropertyInfo()
        {
            // Adds the list-specific values to the dictionary built by the base class.
            IDictionary<string, object> props = base.ComparablePropertyInfo();
            props.Add("AbsIndex", this.AbsIndex);
            props.Add("Index", this.Index);
            props.Add("Choices", this.Choices);
            props.Add("AllChoices", this.AllChoices);

            return props;
        }

        public override bool Copy(IField field)
        {
            // When the base copy already succeeds nothing more is done; otherwise the selection is
            // carried across from another list field.
            if (!base.Copy(field))
            {
                if (field is DLListField)
                {
                    DLListField list = field as DLListField;
                    // Null choice lists are treated as empty, so the comparison below needs no
                    // null checks.
                    string[] ownChoices = this.Choices ?? new string[0];
                    string[] otherChoices = list.Choices ?? new string[0];
                    string value = list.StrValue;
                    bool sameChoices = true;
                    if (ownChoices.Length == otherChoices.Length)
                    {
                        for (int i = 0; i < otherChoices.Length; i++)
                        {
                            if (ownChoices[i] != otherChoices[i])
                            {
                                sameChoices = false;
                                break;
                            }
                        }
                        // Identical offered lists mean the offered position stands for the same
                        // string, so Index is copied directly.
                        if (sameChoices)
                        {
                            this.Index = list.Index;
                            return true;
                        }
                    }
                    // extraMatches starts at -1, so it counts only the matches after the
                    // first; above 0 means the string is duplicated.
                    int extraMatches = -1, position = -1;
                    // Matching takes the other field's selected text against this field's offered
                    // Choices, and position is an offered index: if the other selects Y and this
                    // offers {Y,Z}, Index becomes 0.
                    for (int i = 0; i < ownChoices.Length; i++)
                    {
                        if (ownChoices[i] == value)
                        {
                            if (-1 == position)
                            {
                                position = i;
                            }
                            extraMatches++;
                        }
                    }
                    if (-1 != position)
                    {
                        if (extraMatches > 0)
                        {
                            // A text found more than once is logged and leaves the value
                            // unchanged; the method then returns false, as it also does when the
                            // text is not found.
                            CMT.Utility.LogManager.GetLogger("DL_Logger").Error(
                                "Multiple options with this value [{0}] exist for the filed [{1}].",
                                            value, list.FullName);
                        }
                        else
                        {
                            this.Index = position;
                            return true;
                        }
                    }
                }

            }
            else
            {
                return true;
            }
            return false;
        }
    }

}
