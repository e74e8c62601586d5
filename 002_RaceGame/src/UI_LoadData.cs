/*
 * Holds no data: an empty class with only a parameterless constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_LoadData
{
    public UI_LoadData()
    {
    }
}

}
