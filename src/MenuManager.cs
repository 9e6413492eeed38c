/*
 * Keeps a name-to-Menu map of every Menu found in the scene and switches which one is shown,
 * hiding Menu.CurrentMenu first. Start must run before the string overload of Show; it hides every
 * menu and opens the one named Intro.
 */
using System.Collections.Generic;
using UnityEngine;

	public class MenuManager {
		#region Singleton
		private static MenuManager s_Instance;
		public static MenuManager Instance {
			get {
				if (s_Instance == null) {
					s_Instance = new MenuManager();
				}
				return s_Instance;
			}
		}
		#endregion

		public Dictionary<string, Menu> MenuDictionary;

		public void Start() {
			MenuDictionary = new Dictionary<string, Menu>();
			Menu[] menus = Object.FindObjectsOfType<Menu>();
			for (int i = 0; i < menus.Length; i++) {
				// Menu object names must be unique, because Dictionary.Add throws on a duplicate
				// name.
				MenuDictionary.Add(menus[i].name, menus[i]);
				menus[i].Show(false);
			}

			Show(MenuDictionary["Intro"]);
		}

		public void Show(Menu menu) {
			// Menu.CurrentMenu must already be non-null, since it is hidden before being replaced.
			Menu.CurrentMenu.Show(false);
			Menu.CurrentMenu = menu;
			Menu.CurrentMenu.Show(true);
		}

		public void Show(string menu ) {
			Menu.CurrentMenu.Show(false);
			// An unknown name throws KeyNotFoundException after the current menu has already been
			// hidden.
			Menu.CurrentMenu = MenuDictionary[menu];
			Menu.CurrentMenu.Show(true);
		}
		
		public Menu GetCurrentMenu(){
			return Menu.CurrentMenu;
		}
	}
