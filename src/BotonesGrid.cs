/*
 * Spreads the active buttons horizontally around the centre by setting each UIAnchor's
 * relativeOffset.x once in Start.
 */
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
        // The first half goes left at -e, -3e, -5e and so on, and the second half goes right at e,
        // 3e, 5e. With e = 0.05 and four buttons, the offsets are -0.05, -0.15, 0.05 and 0.15.
        // With an odd count, the last active button keeps its offset.
        int mitad = listaBotones.Count / 2;
        float desplazamiento = -espacioInicial;
        for (int i = 0; i < mitad; i++)
        {
            if (i == 0)
            {
                desplazamiento = -espacioInicial;
            }
            else
            {
                desplazamiento -= espacioInicial * 2f;
            }
            listaBotones[i].relativeOffset.x = desplazamiento;
        }
        desplazamiento = espacioInicial;
        int j = mitad;
        while (j < mitad * 2)
        {
            if (j == mitad)
            {
                desplazamiento = espacioInicial;
            }
            else
            {
                desplazamiento += espacioInicial * 2f;
            }
            listaBotones[j].relativeOffset.x = desplazamiento;
            j++;
        }
    }
}
