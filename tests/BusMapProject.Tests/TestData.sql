INSERT INTO BUSSTOP VALUES ('B01', '1 Le Loi', 10, 10), ('B02', '2 Hai Ba Trung', 10.5, 10), ('B03', '3 Tran Hung Dao', 11, 10), ('B04', '4 Nguyen Hue', 20, 20);
INSERT INTO BUSROUTE_BUSSTOP VALUES (5, 'B03', 3), (5, 'B01', 1), (5, 'B02', 2), (8, 'B03', 1), (8, 'B04', 2);
INSERT INTO LINE VALUES ('B01', 'B02', 5, 0.5, 2), ('B02', 'B03', 5, 0.5, 2), ('B03', 'B04', 8, 9, 20);
INSERT INTO RESULT VALUES (1, 'B01', 'B04', 2), (2, 'B01', 'B04', 0);
INSERT INTO RESULT_BUSSTOP VALUES (1, 1, 'B01', 0), (1, 2, 'B04', 0), (2, 1, 'B01', 5), (2, 2, 'B03', 5), (2, 3, 'B04', 8);
INSERT INTO RESULT_POINT VALUES (1, 1, 10, 10), (1, 2, 20, 20), (2, 1, 10, 10), (2, 2, 11, 10), (2, 3, 15, 12), (2, 4, 20, 20);
