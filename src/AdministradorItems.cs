/*
 * Keeps the player's item counts and total points in SecuredPlayerPrefs, and shows each count on
 * UI labels and sprites. Start fills dictItems with the five items assigned in the Inspector, then
 * loads their stored counts. Every other method that indexes dictItems therefore needs Start to
 * have run first. The Aumentar and Disminuir methods change a count in memory and refresh its
 * label and sprite. GuardarValorItem and GuardarValorItems write counts back and save, and the
 * purchase handlers do both steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdministradorItems : MonoBehaviour
{
    public Item itemMoneda;

    public Item itemTiempoLento;

    public Item itemInvisibilidad;

    public Item itemCohetes;

    public Item itemVidas;

    public PanelCompraCoins panelCompraCoins;

    /// <summary>
    /// Keyed by item type; each Item's nombreLlave is the prefs key its count is stored under.
    /// </summary>
    public Dictionary<Item.TipoItem, Item> dictItems;

    /// <summary>
    /// Prefs key for the running point total, shared by AumentarPuntaje and Puntaje.
    /// </summary>
    private string llavePuntos;

    public AdministradorItems()
    {
        dictItems = new Dictionary<Item.TipoItem, Item>();
        llavePuntos = "numeroPuntos";
    }

    private void Start()
    {
        if (panelCompraCoins == null)
        {
            Debug.LogError(" AdministradorItems : No se puede iniciar sin referenciar el panel de compras");
        }
        // The key is set before CargarCantidadItems reads any stored count below.
        SecuredPlayerPrefs.SetSecretKey("YOUR_SECRET_KEY");
        dictItems.Add(Item.TipoItem.moneda, itemMoneda);
        dictItems.Add(Item.TipoItem.tiempoLento, itemTiempoLento);
        dictItems.Add(Item.TipoItem.invisibilidad, itemInvisibilidad);
        dictItems.Add(Item.TipoItem.cohete, itemCohetes);
        dictItems.Add(Item.TipoItem.vida, itemVidas);
        CargarCantidadItems();
    }

    private void OnApplicationQuit()
    {
        SecuredPlayerPrefs.Save();
    }

    public void GuardarValorItems()
    {
        foreach (Item item in dictItems.Values)
        {
            SecuredPlayerPrefs.SetInt(item.nombreLlave, item.cantidad);
        }
        SecuredPlayerPrefs.Save();
    }

    public void GuardarValorItem(Item.TipoItem item)
    {
        SecuredPlayerPrefs.SetInt(dictItems[item].nombreLlave, dictItems[item].cantidad);
        SecuredPlayerPrefs.Save();
    }

    public void CargarCantidadItems()
    {
        foreach (Item item in dictItems.Values)
        {
            // A missing key reads as 0.
            item.cantidad = SecuredPlayerPrefs.GetInt(item.nombreLlave, 0);
            if (item.texto != null)
            {
                AsignarTexto(item.texto, item.cantidad.ToString());
                ActivarTextura(item.textura, true);
                // Only items with a label reach this. A count of zero or less is reset to 0 and
                // then bumped once, so the item starts at 1 with its label and sprite updated; for
                // example, a stored -2 becomes 1. This bump stays in memory until a later save.
                if (item.cantidad <= 0)
                {
                    dictItems[item.tipoItem].cantidad = 0;
                    AumentarCantItem(item.tipoItem);
                }
            }
        }
    }

    public void DisminuirCantItem(Item.TipoItem tipo)
    {
        // This overload writes the label without a null check, so the item needs texto set.
        dictItems[tipo].cantidad--;
        AsignarTexto(dictItems[tipo].texto, dictItems[tipo].cantidad.ToString());
        if (dictItems[tipo].cantidad <= 0)
        {
            ActivarTextura(dictItems[tipo].textura, false);
        }
    }

    public void DisminuirCantItem(Item.TipoItem tipo, int valor)
    {
        dictItems[tipo].cantidad -= valor;
        if (dictItems[tipo].texto != null)
        {
            AsignarTexto(dictItems[tipo].texto, dictItems[tipo].cantidad.ToString());
        }
        if (dictItems[tipo].cantidad <= 0)
        {
            ActivarTextura(dictItems[tipo].textura, false);
        }
    }

    public void AumentarCantItem(Item.TipoItem tipo, int valor)
    {
        dictItems[tipo].cantidad += valor;
        if (dictItems[tipo].texto != null)
        {
            AsignarTexto(dictItems[tipo].texto, dictItems[tipo].cantidad.ToString());
        }
        // The sprite is shown once the count is 1 or more, and the Disminuir methods hide it again
        // at 0 or below.
        if (dictItems[tipo].cantidad >= 1 && dictItems[tipo].textura != null)
        {
            ActivarTextura(dictItems[tipo].textura, true);
        }
    }

    public void AumentarCantItem(Item.TipoItem tipo)
    {
        dictItems[tipo].cantidad++;
        AsignarTexto(dictItems[tipo].texto, dictItems[tipo].cantidad.ToString());
        if (dictItems[tipo].cantidad >= 1)
        {
            ActivarTextura(dictItems[tipo].textura, true);
        }
    }

    public void ComproMonedas(int cant, string productID)
    {
        AumentarCantItem(Item.TipoItem.moneda, cant);
        GuardarValorItem(Item.TipoItem.moneda);
    }

    public void ComproCombo3()
    {
        AumentarCantItem(Item.TipoItem.invisibilidad, 10);
        AumentarCantItem(Item.TipoItem.tiempoLento, 10);
        AumentarCantItem(Item.TipoItem.cohete, 10);
        // All items are saved in one pass because three counts changed.
        GuardarValorItems();
    }

    private void ActivarTextura(UISprite[] sprite, bool active)
    {
        // Both helpers use the current MenuOpciones.tipoPanel as the array index, so each sprite
        // and label array needs an entry at that index.
        sprite[(int)MenuOpciones.tipoPanel].gameObject.SetActive(active);
    }

    private void AsignarTexto(UILabel[] label, string valor)
    {
        label[(int)MenuOpciones.tipoPanel].text = valor;
    }

    public int AumentarPuntaje(int nuevosPuntos)
    {
        // Reads, adds, saves and returns the new total in one call; for example, a stored 120 plus
        // 30 saves and returns 150.
        int puntajeTotal = SecuredPlayerPrefs.GetInt(llavePuntos, 0);
        puntajeTotal += nuevosPuntos;
        SecuredPlayerPrefs.SetInt(llavePuntos, puntajeTotal);
        SecuredPlayerPrefs.Save();
        return puntajeTotal;
    }

    public int Puntaje()
    {
        return SecuredPlayerPrefs.GetInt(llavePuntos, 0);
    }
}
