/*
 * Keeps a list of InteractionToggle objects and turns the others off whenever one reports itself
 * on. Toggles join and leave through RegisterToggle and UnregisterToggle, and a toggle must be
 * registered before it calls NotifyToggleOn. SetAllTogglesOff sets allowSwitchOff to true while it
 * clears every toggle, then puts the old value back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Leap.Unity.Interaction
{

  public class VRToggleGroup : MonoBehaviour
  {

    [SerializeField]
    private bool m_AllowSwitchOff = false;
    public bool allowSwitchOff
    {
      get { return m_AllowSwitchOff; }
      set { m_AllowSwitchOff = value; }
    }

    private List<InteractionToggle> m_Toggles = new List<InteractionToggle>();

    protected VRToggleGroup()
    {}
    private void ValidateToggleIsInGroup(InteractionToggle toggle)
    {
      // A null or unregistered toggle throws ArgumentException, so the other toggles are left
      // unchanged.
      if (toggle == null || !m_Toggles.Contains(toggle))
        throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", new object[2]
        {
          toggle, this
        }));
    }
    public void NotifyToggleOn(InteractionToggle toggle)
    {
      ValidateToggleIsInGroup(toggle);
      for (int i = 0; i < m_Toggles.Count; i++)
      {
        // The caller is skipped, so with toggles A, B and C, notifying A clears B and C and leaves
        // A on.
        if (m_Toggles[i] != toggle) m_Toggles[i].isToggled = false;
        
      }
    }
    public void UnregisterToggle(InteractionToggle toggle)
    {
      if (m_Toggles.Contains(toggle))
        m_Toggles.Remove(toggle);
    }
    public void RegisterToggle(InteractionToggle toggle)
    {
      if (!m_Toggles.Contains(toggle))
        m_Toggles.Add(toggle);
    }
    public bool AnyTogglesOn()
    {
      return m_Toggles.Find(x => x.isToggled) != null;
    }

    public IEnumerable<InteractionToggle> ActiveToggles()
    {
      // Where is evaluated lazily, so the result reflects each toggle's state when it is
      // enumerated, not when this is called.
      return m_Toggles.Where(x => x.isToggled);
    }

    public void SetAllTogglesOff()
    {
      bool oldAllowSwitchOff = this.m_AllowSwitchOff;
      // Any code that reads the flag while these setters run sees true; the saved value is
      // restored afterwards.
      this.m_AllowSwitchOff = true;
      for (int i = 0; i < m_Toggles.Count; i++)
        m_Toggles[i].isToggled = false;
      this.m_AllowSwitchOff = oldAllowSwitchOff;
    }
  }

}
