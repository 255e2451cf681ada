/*
 * A debug window that lays out one button per WindowType value in a grid sized by its own collider
 * and the prefab's collider. Each button is wired to the window controller, and holding Tab closes
 * the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Windows;

public class WindowsShowListWindow : BaseWindow
{
    public GameObject WindowButtonPrefab;

    private List<WindowsShowListItem> items;

    public override void Initialize(BaseWindowParams @params)
    {
        base.Initialize(@params);

        items = new List<WindowsShowListItem>();

        Vector3 size = GetComponent<BoxCollider>().size;
        float W = size.x, H = size.y;
        size = WindowButtonPrefab.GetComponent<BoxCollider>().size;
        float w = size.x, h = size.y;
        // The counts truncate, so a 600 by 400 window with 100 by 50 buttons gives 8 rows and 6
        // columns.
        int rowCount = (int)(H / h), colCount = (int)(W / w);
        // These offsets put the first cell half a cell in from the left and bottom edges: with W
        // at 600 and w at 100, column 0 sits at x = -250.
        float delX = W / 2 - w / 2, delY = H / 2 - h / 2;

        Debug.Log(string.Format("W={0}\tH={1}\trowCount={4}\nw={2}\th={3}\tcolCount={5}", W, H, w, h, rowCount, colCount));

        int max = Enum.GetValues(typeof(WindowType)).Length;
        for (int i = 0; i < max; i++)
        {
            WindowType type = (WindowType)Enum.GetValues(typeof(WindowType)).GetValue(i);

            GameObject go = Instantiate<GameObject>(WindowButtonPrefab);
            // Index 7 with rowCount 6 lands in column 1, row 1.
            int column = i / rowCount, row = i % rowCount;
            Transform t = go.transform;
            t.parent = transform;
            // Buttons fill each column from bottom to top before moving one column to the right.
            t.localPosition = new Vector3(column * w - delX, row * h - delY, -2);
            t.localScale = Vector3.one;
            WindowsShowListItem item = go.GetComponent<WindowsShowListItem>();
            item.WindowsController = _windowsController;
            item.Type = type;

            items.Add(item);
        }
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so CloseWindow can run more than once.
        if (Input.GetKey(KeyCode.Tab))
        {
            _windowsController.CloseWindow(WindowType);
        }
    }
}
