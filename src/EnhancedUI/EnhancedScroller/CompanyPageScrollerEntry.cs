/*
 * Fills the company page cell from a CompanyPageScrollerData by showing the name, about-us text,
 * logo and cover. When editing is on, it also shows the edit fields and binds their buttons and
 * input fields to the item's callbacks. Text the user types is copied into the data item before
 * the matching save callback runs. Each frame it compares the screen size with the last one seen,
 * and on a change it rescales the cover to the screen width.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
	public class CompanyPageScrollerEntry : CellView
    {
		#region TextProperties
		public Text CompanyName;
		public Text AboutUs;
		public Image CompanyLogo;
		public Image CompanyCover;
		#endregion

		public GameObject EditFields;

		public Button ChangeCompanyLogoBtn;
		public Button ChangeCompanyCoverBtn;
		public Button OpenPersonalSettingsBtn;
		public Button UpdateCompanyData;

		public InputField CompanyNameInputField;
		public InputField CompanyAboutUsInputField;

		public Image CompanyCoverImage;
		/// <summary>
		/// Last screen size seen by Update. Both start at 0, so the first Update normally sees a
		/// change and sizes the cover.
		/// </summary>
		private float currentScreenWidth;
		private float currentScreenHeight;

        /// <summary>
        /// itemDetails must be a CompanyPageScrollerData, or each cast throws InvalidCastException.
        /// </summary>
        public override void SetData(VellerelScrollerData itemDetails)
		{
            base.SetData(itemDetails);
            // The edit panel follows the data flag, and when the flag is off no edit handlers are
            // bound.
            EditFields.SetActive(((CompanyPageScrollerData)itemDetails).EditFieldsActive);
			if (((CompanyPageScrollerData)itemDetails).EditFieldsActive)
            {
                // The file-browser callback runs first, and the logo then shows whatever
                // CompanyLogoSprite holds when that callback returns.
                SetMethod(ChangeCompanyLogoBtn, () =>
                {
                    ((CompanyPageScrollerData)itemDetails).OpenFileBrowserAndSaveLogo();
                    CompanyLogo.sprite = ((CompanyPageScrollerData)itemDetails).CompanyLogoSprite;
                });

                // The cover takes its new sprite from CompanyData.spriteBackground and is resized
                // because the new sprite's proportions may differ.
                SetMethod(ChangeCompanyCoverBtn, () =>
                {
                    ((CompanyPageScrollerData)itemDetails).OpenFileBrowserAndSaveCover();
                    CompanyCoverImage.sprite = ((CompanyPageScrollerData)itemDetails).CompanyData.spriteBackground;
                    UpdateCoverImageSize();
                });

                SetMethod(OpenPersonalSettingsBtn, ((CompanyPageScrollerData)itemDetails).ShowSettingsPanel);

                CompanyAboutUsInputField.text = ((CompanyPageScrollerData)itemDetails).CompanyData.about_us;
                // When editing ends with empty text, AboutUsFromInput keeps its old value, but the
                // save callback still runs.
                CompanyAboutUsInputField.onEndEdit.AddListener(delegate
				{
					if (!String.IsNullOrEmpty(GetFieldData(CompanyAboutUsInputField)))
					{
						((CompanyPageScrollerData)itemDetails).AboutUsFromInput = GetFieldData(CompanyAboutUsInputField);
					}
					((CompanyPageScrollerData)itemDetails).SaveCompanyAboutUsInputField();
				});

				CompanyNameInputField.onEndEdit.AddListener(delegate
				{
					if (!String.IsNullOrEmpty(GetFieldData(CompanyNameInputField)))
					{
						((CompanyPageScrollerData)itemDetails).NameFromInput = GetFieldData(CompanyNameInputField);
					}
					((CompanyPageScrollerData)itemDetails).SaveCompanyNameInputField();
				});
			}

			// These display fields are set whether or not editing is on, and the cover is resized
			// to fit the sprite just assigned.
			CompanyName.text = ((CompanyPageScrollerData)itemDetails).CompanyData.name;
			AboutUs.text = ((CompanyPageScrollerData)itemDetails).CompanyData.about_us;
			CompanyLogo.sprite = ((CompanyPageScrollerData)itemDetails).CompanyData.spriteLogo;
			CompanyCoverImage.sprite = ((CompanyPageScrollerData)itemDetails).CompanyData.spriteBackground;
            UpdateCoverImageSize();
		}

		/// <summary>
		/// Resizing only on a size change keeps the rect from being reassigned every frame.
		/// </summary>
		private void Update()
		{
            if (WindowSizeChanged())
            {
				UpdateCurrentResolution();
				UpdateCoverImageSize();
            }
		}

		/// <summary>
		/// True when either dimension differs from the stored one.
		/// </summary>
		private bool WindowSizeChanged()
		{
			return (currentScreenHeight != Screen.height || currentScreenWidth != Screen.width) ? true : false;
		}

		private void UpdateCurrentResolution()
		{
			currentScreenHeight = Screen.height;
			currentScreenWidth = Screen.width;
		}

		private void UpdateCoverImageSize()
		{
			// A company without a cover keeps the image's size. A 1920-pixel-wide screen and a
			// 1200x400 sprite give a height of 1920 / 1200 * 400 = 640, which keeps the sprite's
			// proportions.
			if (CompanyCoverImage.sprite != null)
			{
				CompanyCoverImage.rectTransform.sizeDelta = new Vector2(0, (Screen.width / CompanyCoverImage.sprite.rect.width) * CompanyCoverImage.sprite.rect.height);
			}
			// Reparents the cover under CompanyCover and keeps its world placement because
			// worldPositionStays is true. This runs even when no sprite is set.
			CompanyCoverImage.transform.SetParent(CompanyCover.transform, true);
		}
	}
}
