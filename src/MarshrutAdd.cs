/*
 * Editor context-menu helper that builds four routes from the four Transform arrays and this
 * object's transform, and appends them to the route array held by MarshrutMaster.i.
 */
using System.Linq;
using UnityEngine;

public class MarshrutAdd : MonoBehaviour {
    public Transform[] newMArshrut1;
    public Transform[] newMArshrut2;
    public Transform[] newMArshrut3;
    public Transform[] newMArshrut4;

    [ContextMenu("Add")]
    void Add() {
        // Arrays have a fixed size, so the existing routes are copied into a list, extended, and
        // the result is assigned back as a new array.
        var newList = MarshrutMaster.i.arrMarshruts.ToList();
        newList.AddRange(new[] {
            new Marshut(newMArshrut1, transform),
            new Marshut(newMArshrut2, transform),
            new Marshut(newMArshrut3, transform),
            new Marshut(newMArshrut4, transform)
        });
        MarshrutMaster.i.arrMarshruts = newList.ToArray();
    }

    [ContextMenu("TTT")]
    void TTT() {
    }
}
