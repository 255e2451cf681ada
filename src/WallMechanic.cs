/*
 * Manages lines of walls that are taken down once tiles fill their slots. Initialize picks the
 * edge line of walls for the wall direction, enables its upper graphics and subscribes to item
 * destruction, so every destroyed tile is offered to that line and counted while it flies in.
 * Execute waits for flying tiles, then hides and forgets the whole edge line when each slotted
 * wall in it is filled, recomputes the next edge line and refreshes its graphics. Dispose removes
 * the event subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WallMechanic : BaseMechanic, IWallMechanic
{
    private readonly IItemsDestroyController _damageController;
    private FieldRepository _fieldModel;

    private List<Wall> _walls;

    /// <summary>
    /// Tiles handed to a wall whose insert animation has not yet reported back through
    /// OnTileInserted.
    /// </summary>
    private int _flyingTiles;
    private List<Wall> _edgeWalls;

    public WallMechanic(IItemsDestroyController damageController, FieldRepository fieldModel)
    {
        _damageController = damageController;
        _fieldModel = fieldModel;
    }

    public override MechanicType MechanicType
    {
        get
        {
            return MechanicType.Wall;
        }
    }

    public override void Initialize()
    {
        base.Initialize();

        _walls = _fieldModel.GetAllBlockers<Wall>(ItemType.Wall);
        _edgeWalls = GetEdgeWalls();

        RefreshUpperGraphics();

        _damageController.OnItemDestroyed += OnItemDestroyed;
    }

    private void OnItemDestroyed(BaseItem baseItem)
    {
        if (baseItem.ItemType != ItemType.Tile)
        {
            return;
        }

        Tile tile = (Tile)baseItem;

        // A tile goes to the first edge wall that accepts it; break keeps it from being counted or
        // inserted twice.
        foreach (Wall edgeWall in _edgeWalls)
        {
            if (edgeWall.CanInsertTile(tile))
            {
                _flyingTiles++;
                edgeWall.InsertTile(tile, OnTileInserted);

                break;
            }
        }
    }

    private void OnTileInserted()
    {
        _flyingTiles--;
    }

    /// <summary>
    /// The WallType comes from the last wall iterated, and the result is the walls on the matching
    /// edge of their bounding box. Example: Top walls at J = 4 and J = 5 yield those with J == 5.
    /// With no walls the type stays Bottom, min.J stays 100 and the result is empty.
    /// </summary>
    private List<Wall> GetEdgeWalls()
    {
        ItemCoords min = new ItemCoords(100, 100);
        ItemCoords max = new ItemCoords(0, 0);
        WallType wallType = WallType.Bottom;

        foreach (Wall wall in _walls)
        {
            wallType = wall.WallData.WallType;

            if (wall.Coords.I > max.I)
            {
                max.I = wall.Coords.I;
            }

            if (wall.Coords.J > max.J)
            {
                max.J = wall.Coords.J;
            }

            if (wall.Coords.I < min.I)
            {
                min.I = wall.Coords.I;
            }

            if (wall.Coords.J < min.J)
            {
                min.J = wall.Coords.J;
            }
        }

        switch (wallType)
        {
            case WallType.Top:
                return _walls.Where(i => i.Coords.J == max.J).ToList();
            case WallType.Bottom:
                return _walls.Where(i => i.Coords.J == min.J).ToList();
            case WallType.Left:
                return _walls.Where(i => i.Coords.I == max.I).ToList();
            case WallType.Right:
                return _walls.Where(i => i.Coords.I == min.I).ToList();
            default:
                // Thrown for any WallType other than these four.
                throw new ArgumentOutOfRangeException();
        }
    }

    public override IEnumerator Execute()
    {
        // An empty edge line never triggers destruction; walls whose slot is ItemColor.any need
        // not be filled.
        bool needDestroyWalls = _edgeWalls.Count > 0;
        foreach (Wall wall in _edgeWalls)
        {
            if (wall.WallData.WallSlot == ItemColor.any)
            {
                continue;
            }

            if (!wall.SlotFilled)
            {
                needDestroyWalls = false;
            }
        }

        // Execute does not finish while an inserted tile is still in flight.
        while (_flyingTiles != 0)
        {
            yield return new WaitForEndOfFrame();
        }

        if (needDestroyWalls)
        {
            Wall fadingWall = null;
            foreach (Wall wall in _edgeWalls)
            {
                fadingWall = wall;
                wall.Hide();

                // Removing from _walls lets the GetEdgeWalls call below select the next line of
                // walls.
                _walls.Remove(wall);
            }

            // Only the last hidden wall is watched; its gameObject going inactive is taken as the
            // end of the fade.
            while (fadingWall != null && fadingWall.gameObject.activeSelf)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        _edgeWalls = GetEdgeWalls();

        RefreshUpperGraphics();

        WasCompleted = true;
    }

    private void RefreshUpperGraphics()
    {
        foreach (Wall edgeWall in _edgeWalls)
        {
            edgeWall.EnableUpperGraphics();
        }
    }

    public override void Dispose()
    {
        base.Dispose();

        // Unsubscribing stops a disposed mechanic from still counting and inserting destroyed
        // tiles.
        _damageController.OnItemDestroyed -= OnItemDestroyed;
    }
}
