/*
 * Provides a dialog that lets typed integers overwrite the NPC and player stats of the current PVE
 * fight. Start wires the two buttons. Cancel only destroys the dialog. Confirm scans every UIInput
 * under npcInfo and playerInfo, skips any value that fails to parse as an int, and sends each
 * remaining one through _setInfo with the matching controller before destroying the dialog.
 */
using UnityEngine;

public class UIBaseInfoTest : MonoBehaviour 
{
    public Transform npcInfo;
    public Transform playerInfo;

    public UIEventListener listenerConfirm;
    public UIEventListener listenerCancel;

    void Start()
    {
        listenerCancel.onClick = _cancel;
        listenerConfirm.onClick = _confirm;
    }
    
    private void _cancel(GameObject obj)
    {
        NGUITools.Destroy(gameObject);
    }

    private void _confirm(GameObject obj)
    {
        PVEData pveData = Main.scene.fightPVE.data;
        PVEDef.PlayerData npc = pveData.GetPlayerData(PVEDef.Controller.NPC);
        
        UIInput[] inputs = npcInfo.GetComponentsInChildren<UIInput>();
        UIInput input;
        for (int i = 0; i < inputs.Length; i++)
        {
            input = inputs[i];
            if (isInteger(input.value))
            {
                _setInfo(input.name, int.Parse(input.value), PVEDef.Controller.NPC);
            }
        }

        inputs = playerInfo.GetComponentsInChildren<UIInput>();
        for (int i = 0; i < inputs.Length; i++)
        {
            input = inputs[i];
            if (isInteger(input.value))
            {
                _setInfo(input.name, int.Parse(input.value), PVEDef.Controller.PLAYER);
            }
        }

        NGUITools.Destroy(gameObject);
    }

    private void _setInfo(string type, int typeValue, PVEDef.Controller player)
    {
        PVEData pveData = Main.scene.fightPVE.data;
        PVEDef.PlayerData data = pveData.GetPlayerData(player);

        // The input's GameObject name picks the stat by substring, so a name that contains both
        // Blood and Red sets hp and redEnergy together.
        if (type.Contains("Blood"))
        {
            data.hp = typeValue;
        }
        if (type.Contains("Blue"))
        {
            data.blueEnergy = typeValue;
        }
        if (type.Contains("Red"))
        {
            data.redEnergy = typeValue;
        }
        if (type.Contains("Purple"))
        {
            data.purpleEnergy = typeValue;
        }
        if (type.Contains("Green"))
        {
            data.greenEnergy = typeValue;
        }
        if (type.Contains("Yellow"))
        {
            data.yellowEnergy = typeValue;
        }
        
        // The write-back and UI refresh run once per valid input, so eight valid fields cause
        // eight refreshes.
        pveData.SetPlayerData(data);
        Main.scene.fightPVE.ui.UpdateUi();
    }

    /// <summary>
    /// Maps any exception from int.Parse to false, so empty text, 1.5 or values beyond the Int32
    /// range all count as non-integers; the caller then parses the same string again.
    /// </summary>
    private bool isInteger(string str)
    {
        try
        {
            int result = int.Parse(str);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
