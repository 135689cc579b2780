ALTER TABLE UnitesProductives ADD Notes ntext
