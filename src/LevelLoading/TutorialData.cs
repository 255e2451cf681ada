/*
 * Parses one tutorial step: where the hero appears, a message, an optional operation and the board
 * rectangles left visible. Coordinate lists arrive as space-separated groups of comma-separated
 * numbers, parsed with int.TryParse so that bad numbers become 0. The operation may be an object
 * with type and cells, which TutotialOperation reads, or a bare string that only sets its type.
 */
using JsonObject;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
namespace LevelLoading
{
    public class TutorialData
    {
        const string HERO_LOCATION_KEY = "hero_location";
        const string HERO_POSITION_KEY = "hero_position";
        const string MESSAGE_KEY = "message";
        const string OPERATION_KEY = "operation";
        const string VISIBLE_CELLS_LEY = "visible_cells";

        /// <summary>
        /// Parsed from an "x,y" string by ParseVector.
        /// </summary>
        public Vector2 hero_location;
        public string hero_position;
        public string message;
        public TutotialOperation operation;
        public List<Rect> visible_cells;
        
        /// <summary>
        /// Both members start non-null, so ReadFromJson can fill them, and they stay empty when the
        /// matching keys are missing.
        /// </summary>
        public TutorialData()
        {
            operation = new TutotialOperation();
            visible_cells = new List<Rect>();
        }

        public void ReadFromJson(JSON json)
        {
            hero_location = ParseVector(json.ToString(HERO_LOCATION_KEY));
            hero_position = json.ToString(HERO_POSITION_KEY);
            message = json.ToString(MESSAGE_KEY);

            // Without an operation key, operation keeps its empty default, with a null type and no
            // cells.
            if (json.fields.ContainsKey(OPERATION_KEY)) {
                object operationResult = json.fields[OPERATION_KEY];
                JSON operationJson = operationResult as JSON;
                if (operationJson != null) {
                    operation.ReadFromJson(operationJson);
                } else {
                    // A value that is not an object is used as the type only if it is a non-empty
                    // string. Any other value is ignored.
                    string operationType = operationResult as string;
                    if (!string.IsNullOrEmpty(operationType)) {
                        operation.type = operationType;
                        Debug.Log("tutorial operation: " + operationType);
                    }
                }
            } 

            string cellsString = json.ToString(VISIBLE_CELLS_LEY);
            // For example, "0,0,3,2 4,1,1,1" yields two Rects, (0,0,3,2) and (4,1,1,1). Groups
            // with fewer than four numbers are skipped, and any fifth number is ignored.
            string[] cellsLines = cellsString.Split(' ');
            foreach (var line in cellsLines)
            {
                string[] values = line.Split(',');
                if(values.Length >= 4)
                {
                    int x = 0;
                    int y = 0;
                    int w = 0;
                    int h = 0;

                    int.TryParse(values[0], out x);
                    int.TryParse(values[1], out y);
                    int.TryParse(values[2], out w);
                    int.TryParse(values[3], out h);

                    Rect curRect = new Rect(x, y, w, h);
                    visible_cells.Add(curRect);
                }
            }
        }

        /// <summary>
        /// Expects "x,y", for example "1.5,2" gives (1.5, 2). Any other shape gives (0, 0). Parsing
        /// uses the invariant culture.
        /// </summary>
        Vector2 ParseVector(string input)
        {
            Vector2 vector = new Vector2();
            string[] rows = input.Split(',');
            if (rows.Length == 2)
            {
                float x = 0;
                float y = 0;
                
                float.TryParse(rows[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                float.TryParse(rows[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                vector = new Vector2(x, y);
            }
            return vector;
        }
    }

    /// <summary>
    /// Holds the kind of a tutorial operation and the board cells it applies to.
    /// </summary>
    public class TutotialOperation
    {
        const string TYPE_KEY = "type";
        const string CELLS_KEY = "cells";
        public string type;
        public List<ItemCoords> cells;

        public TutotialOperation()
        {
            cells = new List<ItemCoords>();
        }

        public void ReadFromJson(JSON jsonObject)
        {
            type = jsonObject.ToString(TYPE_KEY);
            Debug.Log("tutorial operation: " + type);
            string cellsString = jsonObject.ToString(CELLS_KEY);

            // For example, "2,3 4,5" gives two coords. Each group needs at least two numbers, and
            // an empty string yields none because its single piece has only one part.
            string[] lines = cellsString.Split(' ');
            foreach(var line in lines)
            {
                string[] values = line.Split(',');
                if(values.Length > 1)
                {
                    int row = 0;
                    int col = 0;
                    int.TryParse(values[0], out row);
                    int.TryParse(values[1], out col);

                    ItemCoords curCoord = new ItemCoords(row, col);
                    cells.Add(curCoord);
                }
            }
        }
    }
}
