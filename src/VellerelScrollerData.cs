/*
 * Defines the data types VellerelScroller shows and the cells that draw them. VellerelScrollerData
 * holds the prefab and height used by GetCellView and GetCellViewSize. TourScrollerData holds a
 * tour's texts, sprite, visibility flags, the interactable state of each toggle and the callbacks.
 * TourScrollerEntry shows that data, with visibility toggles in edit mode or an expand button
 * otherwise. The expanded pair shows the same text without toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using UnityEngine.Events;

  /// <summary>
  /// Base data for VellerelScroller entries. Holds the cell view prefab and the cell size.
  /// </summary>
  public class VellerelScrollerData {
      /// <summary>
      /// VellerelScroller passes CellView to scroller.GetCellView as the prefab and returns Size
      /// from GetCellViewSize; a new entry is 100 high unless changed.
      /// </summary>
      public CellView CellView;
      public float Size = 100f;
  }
  
  /// <summary>
  /// VellerelScroller data for TourScrollerEntry and TourScrollerExpandedEntry.
  /// </summary>
  public class TourScrollerData : VellerelScrollerData {
      public string TitleTxt;
      public Sprite TourSprite;
      /// <summary>
      /// Chooses the path in TourScrollerEntry.SetData: true wires the toggles, false wires the
      /// expand button.
      /// </summary>
      public bool EditFieldsActive;
      public bool TourIsEnabled;
      public bool TourIsPublic;
      public bool TourIsInvisible;
      public bool TourIsSelectedUsers;
      public string LocationTxt;
      public string AuthorTxt;
      public string DescriptionTxt;
      public UnityAction ExpandAction;
      public UnityAction TakeTourAction;
      public UnityAction OpenUserAccessPanel;
      public UnityAction<bool> SetTourEnabled;
      public UnityAction<bool> SetTourToPublic;
      public UnityAction<bool> SetTourToInvisible;
      public UnityAction<bool> SetTourToSelectedUsers;
      /// <summary>
      /// InitToggles copies these four flags onto the toggles' interactable state.
      /// </summary>
      public bool InvisibleToggleInteractable = true;
      public bool SelectedUsersInteractable = true;
      public bool PublicToggleInteractable = true;
      public bool EnableTourToggleInteractable = true;
      /// <summary>
      /// Couples three visibility flags to one value and locks two toggles while public. isPublic
      /// true sets TourIsPublic, TourIsInvisible and TourIsSelectedUsers to true and makes the
      /// invisible and selected-users toggles non-interactable; false clears all three and makes
      /// both interactable. The enabled flag and PublicToggleInteractable are left unchanged.
      /// </summary>
      public void SetTogglesToPublic(bool isPublic) {
          TourIsPublic = isPublic;
          TourIsInvisible = isPublic;
          InvisibleToggleInteractable = !isPublic;
          TourIsSelectedUsers = isPublic;
          SelectedUsersInteractable = !isPublic;
          Debug.Log("everything is set to " + isPublic);
      }
      /// <summary>
      /// Each of these three setters only stores its flag; no callback or other flag is changed.
      /// </summary>
      public void SetInvisibleToggle(bool isInvisible) {
          TourIsInvisible = isInvisible;
      }
      public void SetSelectedUsersToggle(bool isSelectedUsers) {
          TourIsSelectedUsers = isSelectedUsers;
      }
      public void SetEnabledToggle(bool isEnabled) {
          TourIsEnabled = isEnabled;
      }
  }
    /// <summary>
    /// Cell entry for TourScroller. That means in server searches.
    /// </summary>
    public class TourScrollerEntry : CellView {

      public Text TitleTxt;
      public Image TourImage;
      public GameObject TitleBackground;
      public GameObject ExpandParent;
      public GameObject EditFields;
      public Text LocationTxt;
      public Text AuthorTxt;
      public Text DescriptionTxt;
      public Button ExpandBtn;
      public Button TakeTourBtn;
      public Button OpenUserAccessBtn;
      public Toggle SetTourToPublicTgl;
      public Toggle SetTourToInvisibleTgl;
      public Toggle SetTourToSelectedUsersTgl;
      public Toggle SetTourEnabledTgl;
      public override void SetData(VellerelScrollerData itemDetails) {
          base.SetData(itemDetails);
          // InitToggles sets isOn before the new handlers below are attached, so these handlers do
          // not run for the starting state.
          if(((TourScrollerData)itemDetails).EditFieldsActive) {
              InitToggles(itemDetails);
              // Inside this branch the value passed is always true.
              EditFields.SetActive(((TourScrollerData)itemDetails).EditFieldsActive);
              // Turning one of the three visibility toggles on makes the other two
              // non-interactable, and turning it off makes them interactable again. For example,
              // public on locks invisible and selected users. The new value is then passed to the
              // matching data callback.
              SetMethod(SetTourToPublicTgl, (isTrue) => { 
                  SetTourToInvisibleTgl.interactable = !isTrue;
                  SetTourToSelectedUsersTgl.interactable = !isTrue;
                  ((TourScrollerData)itemDetails).SetTourToPublic(isTrue);
              });
              SetMethod(SetTourToInvisibleTgl, (isTrue) => { 
                  SetTourToPublicTgl.interactable = !isTrue;
                  SetTourToSelectedUsersTgl.interactable = !isTrue;
                  ((TourScrollerData)itemDetails).SetTourToInvisible(isTrue);
              });
              SetMethod(SetTourToSelectedUsersTgl, (isTrue) => {
                  SetTourToInvisibleTgl.interactable = !isTrue; 
                  SetTourToPublicTgl.interactable = !isTrue;
                  ((TourScrollerData)itemDetails).SetTourToSelectedUsers(isTrue);
              });
              // The enable toggle goes straight to the data callback and does not change any other
              // toggle.
              SetMethod(SetTourEnabledTgl, ((TourScrollerData)itemDetails).SetTourEnabled);
          } else {
              // The expand button is wired only outside edit mode.
              SetMethod(ExpandBtn,((TourScrollerData)itemDetails).ExpandAction);
          }
          TitleTxt.text = ((TourScrollerData)itemDetails).TitleTxt;
          TourImage.sprite = ((TourScrollerData)itemDetails).TourSprite;
          LocationTxt.text = ((TourScrollerData)itemDetails).LocationTxt;
          AuthorTxt.text = ((TourScrollerData)itemDetails).AuthorTxt;
          DescriptionTxt.text = ((TourScrollerData)itemDetails).DescriptionTxt;
          // These two buttons are wired in both modes.
          SetMethod(TakeTourBtn,((TourScrollerData)itemDetails).TakeTourAction);
          SetMethod(OpenUserAccessBtn,((TourScrollerData)itemDetails).OpenUserAccessPanel);
      }

      /// <summary>
      /// Copies each toggle's stored on state and interactable flag from the data; the argument
      /// must be a TourScrollerData.
      /// </summary>
      public void InitToggles(VellerelScrollerData itemDetails) {
          SetTourToPublicTgl.isOn = ((TourScrollerData)itemDetails).TourIsPublic;
          SetTourToPublicTgl.interactable = ((TourScrollerData)itemDetails).PublicToggleInteractable;
          Debug.Log("SetTourToPublicTgl is " + SetTourToPublicTgl.isOn + ((TourScrollerData)itemDetails).TourIsPublic);
          SetTourToInvisibleTgl.isOn = ((TourScrollerData)itemDetails).TourIsInvisible;
          SetTourToInvisibleTgl.interactable = ((TourScrollerData)itemDetails).InvisibleToggleInteractable;
          Debug.Log("SetTourToCompanyTgl is " + SetTourToInvisibleTgl.isOn + ((TourScrollerData)itemDetails).TourIsInvisible);
          SetTourToSelectedUsersTgl.isOn = ((TourScrollerData)itemDetails).TourIsSelectedUsers;
          SetTourToSelectedUsersTgl.interactable = ((TourScrollerData)itemDetails).SelectedUsersInteractable;
          Debug.Log("SetTourToSelectedUsersTgl is " + SetTourToSelectedUsersTgl.isOn + ((TourScrollerData)itemDetails).TourIsSelectedUsers);
          SetTourEnabledTgl.isOn = ((TourScrollerData)itemDetails).TourIsEnabled;
          SetTourEnabledTgl.interactable = ((TourScrollerData)itemDetails).EnableTourToggleInteractable;
        }
    }
/// <summary>
/// VellerelScroller entry for TourScrollerExpandedEntry.
/// </summary>
  public class TourScrollerExpandedData : VellerelScrollerData {
      /// <summary>
      /// Holds the display fields and two actions of the expanded view, with no edit flags or
      /// toggles.
      /// </summary>
      public string TitleTxt;
      public Sprite TourSprite;
      public string LocationTxt;
      public string AuthorTxt;
      public string DescriptionTxt;
      public UnityAction ExpandAction;
      public UnityAction TakeTourAction;
  }
    /// <summary>
    /// Similar to TourScrollerEntry, but now in expanded state.
    /// </summary>
    public class TourScrollerExpandedEntry : CellView {
        public Text TitleTxt;
        public Image TourImage;
        public GameObject TitleBackground;
        public Text LocationTxt;
        public Text AuthorTxt;
        public Text DescriptionTxt;
        public Button ExpandBtn;
        public Button TakeTourBtn;
        /// <summary>
        /// Shows the same texts and sprite as the collapsed entry and wires only the expand and
        /// take-tour buttons, with no edit mode; the argument must be a TourScrollerExpandedData.
        /// </summary>
        public override void SetData(VellerelScrollerData itemDetails) {
          base.SetData(itemDetails);
          TitleTxt.text = ((TourScrollerExpandedData)itemDetails).TitleTxt;
          TourImage.sprite = ((TourScrollerExpandedData)itemDetails).TourSprite;
          LocationTxt.text = ((TourScrollerExpandedData)itemDetails).LocationTxt;
          AuthorTxt.text = ((TourScrollerExpandedData)itemDetails).AuthorTxt;
          DescriptionTxt.text = ((TourScrollerExpandedData)itemDetails).DescriptionTxt;
          SetMethod(ExpandBtn, ((TourScrollerExpandedData)itemDetails).ExpandAction);
          SetMethod(TakeTourBtn, ((TourScrollerExpandedData)itemDetails).TakeTourAction);
      }
    }
