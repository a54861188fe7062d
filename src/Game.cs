/*
 * Serializable root of game state, grouping publisher data, rules, catalog, player and the current
 * level, each created empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Game
{
    public PublisherData        publisherData = new PublisherData();
    public RulesData            rulesData = new RulesData();
    public Catalog              catalog = new Catalog();
    public Player               player = new Player();
    public Level                level = new Level();
}
