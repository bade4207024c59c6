-- Stands in for the product's procedure web_navigator on Microsoft SQL Server: the navigator tree (GetNavigatorTree, @nMode=1).
-- One row per node, parents before children: LINK (the gate link of a leaf, the node key of a group),
-- LINK_UP (parent node), NAME, CODE (code of the object the leaf's gate opens), IS_GROUP.
CREATE PROCEDURE web_navigator @nMode int = 1
AS
SELECT w.link AS LINK, w.link_up AS LINK_UP, COALESCE(w.name, g.name) AS NAME, o.code AS CODE,
       CASE WHEN g.link IS NULL THEN 1 ELSE 0 END AS IS_GROUP
FROM web_nav w
LEFT JOIN gate g ON g.link = w.link
LEFT JOIN s_objects o ON o.link = g.object
WHERE @nMode = 1
ORDER BY w.orders
