/*
 * Feeds a contour generator with triangles and boundary edges taken from a VclDocument terrain.
 * SetDocument stores the document for a short time and lets ReadTriangles pass every triangle to
 * the base class with AddTriangle. Each edge that has no neighbouring triangle goes to
 * AddEdgeLine. SetDocument then clears the field. GetTriangles instead builds triangles on demand
 * from whatever document is stored when the sequence is enumerated.
 */
using System.Collections;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.DataManagement;

internal class DocumentContourGen : SCS900ContourGen
{
    protected VclDocument	document = null;

    public DocumentContourGen()
    {
    }

    protected override void ReadTriangles()
    {
        int i;
        int edgen1,edgen2,edgen3;
        int adjacent1,adjacent2,adjacent3;
        NLLocation vertex1,vertex2,vertex3;
        ContourLine	contourLine;
        SCS900ContourTriangle contourTriangle;

        if (document == null)
            return;

        int tricount = document.GetTriangleCount();

        for (i = 0;i < tricount;i++)
        {
            document.GetTriangleVertexes(i, out vertex1, out vertex2, out vertex3, out edgen1, out edgen2, out edgen3);

            contourTriangle = new SCS900ContourTriangle(vertex1,vertex2,vertex3);
            AddTriangle(contourTriangle);

            document.GetTriangleAdjacent(i, out adjacent1, out adjacent2, out adjacent3);

            // A negative adjacent index means no triangle lies across that edge, so the edge is on
            // the surface boundary. adjacent1 pairs with vertex1-vertex2, adjacent2 with
            // vertex2-vertex3 and adjacent3 with vertex3-vertex1. An isolated triangle with all
            // three indices negative therefore yields three edge lines.
            if (adjacent1 < 0)
            {
                contourLine = new ContourLine();
                contourLine.Location1 = vertex1;
                contourLine.Location2 = vertex2;
                AddEdgeLine(contourLine);
            }

            if (adjacent2 < 0)
            {
                contourLine = new ContourLine();
                contourLine.Location1 = vertex2;
                contourLine.Location2 = vertex3;
                AddEdgeLine(contourLine);
            }

            if (adjacent3 < 0)
            {
                contourLine = new ContourLine();
                contourLine.Location1 = vertex3;
                contourLine.Location2 = vertex1;
                AddEdgeLine(contourLine);
            }
        }
    }

    protected override IEnumerable<SCS900ContourTriangle> GetTriangles()
    {
        int i;
        NLLocation vertex1,
                vertex2,
                vertex3;
        int edgen1,
            edgen2,
            edgen3;

        // With no document, the sequence holds one null element rather than being empty.
        if (document == null)
            yield return null;

        if (document != null) 
        {
            int tricount = document.GetTriangleCount();

            for (i = 0;i < tricount;i++)
            {
                document.GetTriangleVertexes(i, out vertex1, out vertex2, out vertex3, out edgen1, out edgen2, out edgen3);

                yield return new SCS900ContourTriangle(vertex1, vertex2, vertex3);
            }
        }
    }

    public void  SetDocument(VclDocument pTerrain)
    {
        document = pTerrain;

        ReadTriangles();

        // Clearing the field after reading means the generator keeps no reference to the terrain,
        // and later GetTriangles calls find no document.
        document = null;
    }
}
