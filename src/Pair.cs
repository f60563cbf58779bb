/*
 * Mutable two-value holder; Blackboard uses it to pair a player with the AI that claimed it.
 */
using UnityEngine;

public class Pair<T, U> {
    public Pair() {}
    public Pair(T first, U second) {
        this.first = first;
        this.second = second;
    }
    public T first { get; set; }
    public U second { get; set; }
};
