using System.Collections.Generic;
using UnityEngine;

public class BotonesGrid : MonoBehaviour
{
    public List<UIAnchor> botones;

    public float espacioInicial = 0.05f;

    private List<UIAnchor> listaBotones;

    public BotonesGrid()
    {
        botones = new List<UIAnchor>();
        listaBotones = new List<UIAnchor>();
    }

    private void Start()
    {
        foreach (UIAnchor boton in botones)
        {
            if (boton.gameObject.activeSelf)
            {
                listaBotones.Add(boton);
            }
        }
        // Active buttons are split in half: the first half goes at -e, -3e, -5e… and the second at
        // e, 3e, 5e…. With 4 buttons and e=0.05 that gives -0.05, -0.15, 0.05, 0.15.
        int num = listaBotones.Count / 2;
        float num2 = 0f - espacioInicial;
        for (int i = 0; i < num; i++)
        {
            if (i == 0)
            {
                num2 = 0f - espacioInicial;
            }
            else
            {
                num2 -= espacioInicial * 2f;
            }
            listaBotones[i].relativeOffset.x = num2;
        }
        num2 = espacioInicial;
        // With an odd count, the last active button keeps its offset.
        int j = num;
        while (j < num * 2)
        {
            if (j == num)
            {
                num2 = espacioInicial;
            }
            else
            {
                num2 += espacioInicial * 2f;
            }
            listaBotones[j].relativeOffset.x = num2;
            j++;
        }
    }
}
