/*
 * Zooms and pans the flow map by changing shared view state in Calculate and then redrawing from
 * scratch. Each public method passes a direction to Zoom or Move. These adjust zoomRatio or
 * moveX/moveY, clear the grid, and add a fresh DrawFlowMap canvas built from flowMap_Main.roadList
 * and sized to the grid's current actual size. Because that state is static, steps add up across
 * calls and instances.
 */
namespace FlowMap
{
    using System.Windows.Controls;

    class ShapeManager
    {
        public void ZoomOut(Grid flowMap)
        {
            Zoom(flowMap, ZoomDir.Out);
        }

        public void ZoomIn(Grid flowMap)
        {
            Zoom(flowMap, ZoomDir.In);
        }

        private void Zoom(Grid flowMap, ZoomDir dir)
        {
            // Removes the previous canvas first; without this, each step would stack another
            // canvas in the grid.
            flowMap.Children.Clear();

            double delta = 0.1;

            switch (dir)
            {
                case ZoomDir.Out:
                    // The ratio scales the drawing, so zooming out lowers it and stops once it is
                    // 0.5 or less. From 1.0 it takes five steps: 0.9, 0.8, 0.7, 0.6, 0.5. Rounding
                    // to one decimal keeps repeated 0.1 steps in double from landing just off 0.5.
                    if (Calculate.zoomRatio > 0.5) Calculate.zoomRatio = System.Math.Round(Calculate.zoomRatio - delta, 1);
                    break;
                case ZoomDir.In:
                    // Zooming in raises the ratio and has no upper bound.
                    Calculate.zoomRatio += delta;
                    break;
                default:
                    break;
            }

            DrawFlowMap dfm = new DrawFlowMap();
            // The same zoomRatio goes to both axes, so the drawing scales evenly. The int cast
            // cuts the grid size to whole pixels.
            flowMap.Children.Add(dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, flowMap_Main.roadList,
                                                    Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY));
        }

        public void MoveUp(Grid flowMap)
        {
            Move(flowMap, MoveDir.up);
        }

        public void MoveLeft(Grid flowMap)
        {
            Move(flowMap, MoveDir.left);
        }

        public void MoveDown(Grid flowMap)
        {
            Move(flowMap, MoveDir.down);
        }

        public void MoveRight(Grid flowMap)
        {
            Move(flowMap, MoveDir.right);
        }

        private void Move(Grid flowMap, MoveDir dir)
        {
            flowMap.Children.Clear();

            // Each call shifts the offset by 5 with no bound, so offsets add up: two MoveLeft
            // calls from 0 leave moveX at -10.
            double delta = 5;

            switch (dir)
            {
                case MoveDir.up:
                    Calculate.moveY -= delta;
                    break;
                case MoveDir.left:
                    Calculate.moveX -= delta;
                    break;
                case MoveDir.down:
                    Calculate.moveY += delta;
                    break;
                case MoveDir.right:
                    Calculate.moveX += delta;
                    break;
                default:
                    break;
            }

            DrawFlowMap dfm = new DrawFlowMap();
            flowMap.Children.Add(dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, flowMap_Main.roadList,
                                                    Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY));
        }
    }

    /// <summary>
    /// Each value only selects a branch in Move's switch.
    /// </summary>
    enum MoveDir
    {
        up = 0,
        left = 1,
        down = 2,
        right = 3
    }

    enum ZoomDir
    {
        In = 0,
        Out = 1
    }
}
