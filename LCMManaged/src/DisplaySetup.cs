using System;
using System.Windows.Forms;
using Taldavia;

namespace LCMManaged
{
  /// <summary>
  /// Describes one settings list entry, tied to either a profile tag or a global tag, never to
  /// both.
  /// </summary>
  public class DisplaySetup
  {
    public GlobalItemTag globalTag;
    public ProfileItemTag itemTag;

    //Values (Drop down only)
    public String[] optionList;
    public Int32[] valuelist;

    //If set to Textonly, there will not be a UI element associated with the index value.
    //Pretty much just a real fancy String
    public Boolean Textonly;

    public Int32 ActiveIndex;

    public Form SettingForm;

    //Ways this will be initiallized
    //With Options (Drop Down)
    public DisplaySetup(ProfileItemTag tag, String[] options, Int32[] values, Int32 active)
    {
      Textonly = false;
      itemTag = tag;
      optionList = options;
      valuelist = values;
      // Starts at 0, so a value missing from the list leaves the first option selected.
      ActiveIndex = 0;
      SettingForm = null;
      UpdateActiveIndex(active);
    }
    //With Options (Drop Down) and a settings form
    public DisplaySetup(GlobalItemTag tag, String[] options, Int32[] values, Int32 active, Form DisplayForm)
    {
      Textonly = false;
      globalTag = tag;
      optionList = options;
      valuelist = values;
      ActiveIndex = 0;
      SettingForm = DisplayForm;
      UpdateActiveIndex(active);
    }
    //With Options (Drop Down)
    public DisplaySetup(GlobalItemTag tag, String[] options, Int32[]values, Int32 active)
    {
      Textonly = false;
      globalTag = tag;
      optionList = options;
      valuelist = values;
      ActiveIndex = 0;
      SettingForm = null;
      UpdateActiveIndex(active);
    }
    //Without Options (Text Only)
    public DisplaySetup(GlobalItemTag tag)
    {
      Textonly = true;
      globalTag = tag;
    }
    //Without Options (Text Only)
    public DisplaySetup(ProfileItemTag tag)
    {
      Textonly = true;
      itemTag = tag;
    }

    //Find the Active Value in the Array, and assigned its index to the ActiveIndex value
    public void UpdateActiveIndex(Int32 value)
    {
      if (valuelist != null)
      {
        Int32 i = 0;
        foreach (Int32 curentValue in valuelist)
        {
          if (curentValue == value)
          {
            ActiveIndex = i;
            break;
          }
          i++;
        }
      }
    }
  }
}
